// Stand-in for the DragonBones runtime's UnityFactory (DragonBones): loads model data (DragonBones
// "_ske" JSON texts) and texture atlases by Resources path, and builds armature components for the
// armature names asked for. Written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DragonBones
{
    public class UnityFactory
    {
        static UnityFactory shared;
        static Dictionary<string, ArmatureData> resourceArmatures;
        static string resourceRoot;

        /// <summary>The shared factory (cleared when the engine resets).</summary>
        public static UnityFactory factory
        {
            get
            {
                if (shared == null)
                {
                    shared = new UnityFactory();
                    EngineHost.Resetting -= OnReset;
                    EngineHost.Resetting += OnReset;
                }
                return shared;
            }
        }

        static void OnReset()
        {
            shared = null;
            resourceArmatures = null;
            UnityArmatureComponent.building = false;
        }

        readonly Dictionary<string, DragonBonesData> dataMap = new Dictionary<string, DragonBonesData>();
        readonly Dictionary<string, UnityTextureAtlasData> atlasMap = new Dictionary<string, UnityTextureAtlasData>();

        /// <summary>Reads the model data at a Resources path (the "_ske" text); null when it is missing.</summary>
        public DragonBonesData LoadDragonBonesData(string dragonBonesJSONPath, string name = "", float scale = 0.01f)
        {
            if (!string.IsNullOrEmpty(name) && dataMap.TryGetValue(name, out var known)) return known;
            var text = Resources.Load<TextAsset>(dragonBonesJSONPath);
            if (text == null)
            {
                Debug.LogWarning("DragonBones: no model data at " + dragonBonesJSONPath);
                return null;
            }
            return LoadDragonBonesData(text, name, scale);
        }

        public DragonBonesData LoadDragonBonesData(TextAsset dragonBonesJSON, string name = "", float scale = 0.01f)
        {
            if (dragonBonesJSON == null) return null;
            if (!string.IsNullOrEmpty(name) && dataMap.TryGetValue(name, out var known)) return known;
            var data = DragonBonesData.Parse(dragonBonesJSON.text, dragonBonesJSON.name);
            if (data == null)
            {
                Debug.LogWarning("DragonBones: " + dragonBonesJSON.name + " is not DragonBones data");
                return null;
            }
            string key = string.IsNullOrEmpty(name) ? data.name : name;
            if (!string.IsNullOrEmpty(key) && dataMap.TryGetValue(key, out known)) return known;
            dataMap[key ?? ""] = data;
            return data;
        }

        /// <summary>Records the atlas at a Resources path (nothing is drawn).</summary>
        public UnityTextureAtlasData LoadTextureAtlasData(string textureAtlasJSONPath, string name = "", float scale = 1f, bool isUGUI = false)
        {
            string key = string.IsNullOrEmpty(name) ? textureAtlasJSONPath : name;
            if (atlasMap.TryGetValue(key, out var known)) return known;
            var atlas = new UnityTextureAtlasData();
            atlasMap[key] = atlas;
            return atlas;
        }

        /// <summary>The armature of that name in the named data, or in any data loaded here.</summary>
        public ArmatureData GetArmatureData(string name, string dragonBonesName = "")
        {
            if (!string.IsNullOrEmpty(dragonBonesName))
                return dataMap.TryGetValue(dragonBonesName, out var d) ? d.GetArmature(name) : null;
            foreach (var data in dataMap.Values)
            {
                var a = data.GetArmature(name);
                if (a != null) return a;
            }
            return null;
        }

        /// <summary>
        /// A new object named after the armature (or the given object) with its component; null when
        /// no data loaded here holds that armature.
        /// </summary>
        public UnityArmatureComponent BuildArmatureComponent(string armatureName, string dragonBonesName = "", string skinName = "", string textureAtlasName = "", GameObject gameObject = null, bool isUGUI = false)
        {
            var data = GetArmatureData(armatureName, dragonBonesName);
            if (data == null)
            {
                Debug.LogWarning("DragonBones: no armature data named " + armatureName);
                return null;
            }
            var go = gameObject != null ? gameObject : new GameObject(armatureName);
            var component = go.GetComponent<UnityArmatureComponent>();
            if (component == null)
            {
                UnityArmatureComponent.building = true;
                try { component = go.AddComponent<UnityArmatureComponent>(); }
                finally { UnityArmatureComponent.building = false; }
            }
            component.armatureName = armatureName;
            component.Build(data);
            return component;
        }

        /// <summary>Puts a skin on an armature (nothing is drawn, so nothing changes).</summary>
        public bool ReplaceSkin(Armature armature, SkinData skin, bool isOverride = false, List<string> exclude = null)
            => armature != null && skin != null;

        /// <summary>The armature of that name in the "*_ske.*" data files under the Resources folder.</summary>
        internal static ArmatureData FindInResources(string armatureName)
        {
            string root = EngineHost.ResourcesPath;
            if (resourceArmatures == null || resourceRoot != root)
            {
                resourceArmatures = new Dictionary<string, ArmatureData>();
                resourceRoot = root;
                _ = factory;
                if (!string.IsNullOrEmpty(root) && Directory.Exists(root))
                {
                    foreach (var file in Directory.EnumerateFiles(root, "*_ske.*", SearchOption.AllDirectories))
                    {
                        if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                        DragonBonesData data;
                        try { data = DragonBonesData.Parse(File.ReadAllText(file), Path.GetFileNameWithoutExtension(file)); }
                        catch (IOException) { continue; }
                        if (data == null) continue;
                        foreach (var a in data.armatures.Values)
                        {
                            if (!resourceArmatures.ContainsKey(a.name)) resourceArmatures[a.name] = a;
                        }
                    }
                }
            }
            return armatureName != null && resourceArmatures.TryGetValue(armatureName, out var found) ? found : null;
        }
    }
}
