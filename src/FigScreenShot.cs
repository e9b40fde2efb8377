using UnityEngine;
using System.IO;

public class FigScreenShot : MonoBehaviour
{
    int screenshotCount = 0;

    void Update()
    {
        if (Input.GetKeyDown("c"))
        {
            string currentPath;
            // Counting past existing file names keeps earlier shots from being overwritten. A relative
            // name is written under persistentDataPath, so that is where they are looked for.
            do
            {
                screenshotCount++;
                currentPath = "screenshot" + screenshotCount + ".png";
            }
            while (File.Exists(Path.Combine(Application.persistentDataPath, currentPath)));
            Application.CaptureScreenshot(currentPath);
        }
    }
}
