/*
 * At startup, runs the program at batFilePath once with every input path as an argument, blocking
 * Start until it exits.
 */
using System.Diagnostics;
using UnityEngine;

public class GeneratePanorama : MonoBehaviour
{
    public string batFilePath;
    public string[] inputImagePaths;

    void Start()
    {
        Process process = new Process();
        process.StartInfo.FileName = batFilePath;

        // 构建命令行参数
        string commandLineArgs = "";
        for (int i = 0; i < inputImagePaths.Length; i++)
        {
            // Null paths become empty, embedded quotes are removed, and each path is wrapped in
            // quotes followed by a space.
            commandLineArgs += "\"" + (inputImagePaths[i] ?? "").Replace("\"", "") + "\" ";
        }
        process.StartInfo.Arguments = commandLineArgs;

        process.Start();
        process.WaitForExit();
        process.Close();
    }
}
