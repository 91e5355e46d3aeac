using System.IO;
using UnityEngine;

public class ImageDownload : MonoBehaviour
{
    // Folder of the background server of the offline editor; a copy of each new save goes there.
    public static string serverPath = Path.Combine(Directory.GetCurrentDirectory(), "Server");
    public static string copyFileName = Path.Combine(serverPath, "EfEdSave");
}
