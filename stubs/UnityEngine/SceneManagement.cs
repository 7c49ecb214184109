// Stand-in for UnityEngine.SceneManagement (not Unity): scenes registered by the host, loaded at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int m_BuildIndex;
        internal string m_Name;

        public int buildIndex => m_BuildIndex;
    }

    public static class SceneManager
    {
        internal class Entry
        {
            internal string name;
            internal int buildIndex;
            internal Action build;
        }

        internal static readonly List<Entry> scenes = new List<Entry>();
        /// <summary>
        /// Until the first pending load runs, the active scene has build index -1, whereas in Unity
        /// the startup scene is already active.
        /// </summary>
        private static Scene s_Active = new Scene { m_BuildIndex = -1, m_Name = "" };
        private static Entry s_Pending;

        public static Scene GetActiveScene()
        {
            return s_Active;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            // Only an exact match on the registered name is found here, while Unity's LoadScene
            // also accepts a scene path.
            Request(scenes.Find(s => s.buildIndex == sceneBuildIndex), "Scene with build index " + sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            Request(scenes.Find(s => s.name == sceneName), "Scene '" + sceneName + "'");
        }

        private static void Request(Entry scene, string what)
        {
            if (scene == null)
            {
                Debug.LogError(what + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_Pending = scene;
        }

        internal static void Register(string name, int buildIndex, Action build)
        {
            scenes.RemoveAll(s => s.name == name || s.buildIndex == buildIndex);
            scenes.Add(new Entry { name = name, buildIndex = buildIndex, build = build });
        }

        // End of frame: everything not kept by DontDestroyOnLoad goes (OnDisable, then OnDestroy), then the build runs.
        internal static void LoadPending()
        {
            Entry scene = s_Pending;
            if (scene == null)
            {
                return;
            }
            s_Pending = null;
            List<GameObject> doomed = new List<GameObject>();
            foreach (Transform root in Runtime.roots.ToArray())
            {
                if (!root.m_GameObject.m_Kept)
                {
                    doomed.Add(root.m_GameObject);
                }
            }
            foreach (GameObject go in doomed)
            {
                if (go.activeInHierarchy)
                {
                    Runtime.ActiveChanged(go, false);
                }
            }
            foreach (GameObject go in doomed)
            {
                Runtime.DestroyNow(go);
            }
            s_Active = new Scene { m_BuildIndex = scene.buildIndex, m_Name = scene.name };
            Host.Build(scene.build);
        }

        internal static void Reset()
        {
            scenes.Clear();
            s_Pending = null;
            s_Active = new Scene { m_BuildIndex = -1, m_Name = "" };
        }
    }
}
