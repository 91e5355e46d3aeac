using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class SceneSerializerTests
    {
        [Fact]
        public void ObjectListHoldsEachPlacedElement()
        {
            GameObject a, b;
            using (Engine.AssetScope())
            {
                a = new GameObject("Theke 2m(Clone)");
                var m = a.AddComponent<Manipulate>();
                m.system = EfSystemDB.SystemTypeDB.Mobiliar;
                m.systemTitle = "Theke";
                m.systemSize = "2er AsyBar";
                a.transform.position = new Vector3(1.5f, 0, -2);
                b = new GameObject("Pflanze");
                b.AddComponent<Manipulate>().systemTitle = "Ficus";
            }
            SceneSerializer.Collection.objs.Clear();
            SceneSerializer.AddObj(a);
            SceneSerializer.AddObj(b);
            string xml = SceneSerializer.Serialize();

            Assert.Contains("<name>Theke 2m</name>", xml);
            Assert.Contains("<system>Mobiliar</system>", xml);
            Assert.Contains("<size>2er AsyBar</size>", xml);
            Assert.Contains("<x>1.5</x>", xml);
            Assert.Contains("<title>Ficus</title>", xml);
        }
    }
}
