using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Reads an unzipped furniture package: its .json part data (BraveNia.ShareMobileFurniture), the
/// model file that data names (else the first .obj or .fbx found) and the materials of its .mtl
/// files, keyed by material name as CustomModelManager.InitMaterial looks them up.
/// </summary>
public class BelnoToManager
{
    public void Init(string path, Action<string, Dictionary<string, Material>, BraveNia.ShareMobileFurniture> callBack)
    {
        BraveNia.ShareMobileFurniture data = null;
        string modelPath = null;
        Dictionary<string, Material> materials = new Dictionary<string, Material>();
        if (Directory.Exists(path))
        {
            foreach (string file in Directory.GetFiles(path, "*.json", SearchOption.AllDirectories))
            {
                data = JsonConvert.DeserializeObject<BraveNia.ShareMobileFurniture>(File.ReadAllText(file));
                if (data != null)
                    break;
            }
            if (data != null && !string.IsNullOrEmpty(data.ObjFileName))
            {
                string named = Path.Combine(path, data.ObjFileName);
                if (File.Exists(named))
                    modelPath = named;
            }
            foreach (string file in Directory.GetFiles(path, "*.*", SearchOption.AllDirectories))
            {
                string ext = Path.GetExtension(file).ToLower();
                if (modelPath == null && (ext == ".obj" || ext == ".fbx"))
                    modelPath = file;
                else if (ext == ".mtl")
                    ReadMtl(file, materials);
            }
        }
        callBack?.Invoke(modelPath, materials, data);
    }

    /// <summary>
    /// 读取材质: newmtl opens a material, Kd sets its colour and map_Kd its texture file (relative
    /// to the .mtl file).
    /// </summary>
    private void ReadMtl(string file, Dictionary<string, Material> materials)
    {
        Material mat = null;
        foreach (string line in File.ReadAllLines(file))
        {
            string[] parts = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2)
                continue;
            switch (parts[0])
            {
                case "newmtl":
                    mat = new Material(Shader.Find("Standard"));
                    mat.name = parts[1];
                    materials[mat.name] = mat;
                    break;
                case "Kd":
                    if (mat != null && parts.Length >= 4)
                        mat.color = new Color(ParseFloat(parts[1]), ParseFloat(parts[2]), ParseFloat(parts[3]));
                    break;
                case "map_Kd":
                    string tex = Path.Combine(Path.GetDirectoryName(file), parts[parts.Length - 1]);
                    if (mat != null && File.Exists(tex))
                    {
                        Texture2D texture = new Texture2D(2, 2);
                        texture.LoadImage(File.ReadAllBytes(tex));
                        mat.mainTexture = texture;
                    }
                    break;
            }
        }
    }

    private static float ParseFloat(string value)
    {
        return float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
    }
}
