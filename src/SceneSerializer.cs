/*
 * Gathers placed objects into one static list and writes it as XML, with root ObjectList and an
 * Objects array of Object entries. AddObj only appends and nothing here clears the list, so adding
 * the same object twice lists it twice.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

// The placed elements as an XML object list.
public class SceneSerializer
{
    public class SceneObject
    {
        public string name;
        public string system;
        public string subSystem;
        public string title;
        public string size;
        public Vector3 position;
        public Vector3 rotation;
        public Vector3 scale;
    }

    [XmlRoot("ObjectList")]
    public class ObjectCollection
    {
        [XmlArray("Objects"), XmlArrayItem("Object")]
        public List<SceneObject> objs = new List<SceneObject>();
    }

    public static ObjectCollection Collection = new ObjectCollection();

    public static void AddObj(GameObject obj)
    {
        Manipulate manipulate = obj.GetComponent<Manipulate>();
        SceneObject so = new SceneObject();
        // Every "(Clone)" in the name is removed, so an instantiated copy is named like its
        // prefab.
        so.name = obj.name.Replace("(Clone)", "");
        // Without Manipulate, system, subSystem, title and size stay null, and XmlSerializer
        // leaves those elements out.
        if (manipulate != null)
        {
            so.system = manipulate.system.ToString();
            so.subSystem = manipulate.subSystem.ToString();
            so.title = manipulate.systemTitle;
            so.size = manipulate.systemSize;
        }
        so.position = obj.transform.position;
        // Rotation is stored as Euler angles in degrees, position in world space and scale as
        // local.
        so.rotation = obj.transform.eulerAngles;
        so.scale = obj.transform.localScale;
        Collection.objs.Add(so);
    }

    public static string Serialize()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(ObjectCollection));
        using (StringWriter writer = new Utf8StringWriter())
        {
            serializer.Serialize(writer, Collection);
            return writer.ToString();
        }
    }

    // the XML declaration names the encoding the file is written in (UTF-8), not the string's UTF-16
    class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding { get { return Encoding.UTF8; } }
    }
}
