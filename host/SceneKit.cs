// Small helpers the scene builders share: objects, UI objects and clips, as the Unity editor would set them up.
using UnityEngine;

namespace AudioGameHub.Host
{
    public static class SceneKit
    {
        /// <summary>A new GameObject, optionally under a parent, with a tag.</summary>
        public static GameObject Make(string name, GameObject parent = null, string tag = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform);
            if (tag != null) go.tag = tag;
            return go;
        }

        /// <summary>A UI object: a RectTransform at anchoredPosition (from the screen centre) of the given size (zero: the whole screen).</summary>
        public static GameObject MakeUI(string name, GameObject parent, float x, float y, float width, float height)
        {
            GameObject go = Make(name, parent);
            RectTransform rect = go.AddComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(x, y);
            rect.sizeDelta = new Vector2(width, height);
            return go;
        }

        /// <summary>The scene's camera, tagged MainCamera (Camera.main), where the Unity scene holds it.</summary>
        public static Camera MakeMainCamera()
        {
            GameObject go = Make("Main Camera", null, "MainCamera");
            go.transform.localPosition = new Vector3(0, 0, -10);
            return go.AddComponent<Camera>();
        }

        /// <summary>The clip at Resources/Audio/PATH.</summary>
        public static AudioClip Clip(string path)
        {
            return (AudioClip)Resources.Load("Audio/" + path);
        }

        /// <summary>A NumberReader tagged NumberReader, with its AudioSource, filled by its own ImportAudioFile from Data/XML (clips in Audio/Numbers/GAMENAME).</summary>
        public static NumberReader MakeNumberReader(string xml, string gameName)
        {
            GameObject readerObject = Make("NumberReader", null, "NumberReader");
            readerObject.AddComponent<AudioSource>();
            NumberReader reader = readerObject.AddComponent<NumberReader>();
            reader.XML = xml;
            reader.GameName = gameName;
            reader.playNewVoiceNumber = true;
            reader.ImportAudioFile();
            return reader;
        }

        public static AudioClip[] Clips(params string[] paths)
        {
            AudioClip[] clips = new AudioClip[paths.Length];
            for (int i = 0; i < paths.Length; i++) clips[i] = Clip(paths[i]);
            return clips;
        }
    }
}
