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
            // Counting past existing file names keeps earlier shots from being overwritten.
            do
            {
                screenshotCount++;
                currentPath = "screenshot" + screenshotCount + ".png";
            }
            while (File.Exists(currentPath));
            Application.CaptureScreenshot(currentPath);
        }
    }
}
