// Stand-in for UnityEngine.LayerMask (a fixed layer table: Unity's built-ins plus the game's layers).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        static readonly string[] sLayers = new string[32];

        /// <summary>
        /// The names are fixed here, whereas Unity reads them from the project's layer settings.
        /// </summary>
        static LayerMask()
        {
            sLayers[0] = "Default";
            sLayers[1] = "TransparentFX";
            sLayers[2] = "Ignore Raycast";
            sLayers[4] = "Water";
            sLayers[5] = "UI";
            sLayers[8] = "SelfUnit";
            sLayers[9] = "EnemyUnit";
            sLayers[10] = "Wall";
        }

        int mMask;

        public int value { get { return mMask; } set { mMask = value; } }

        public static implicit operator int(LayerMask mask) => mask.mMask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { mMask = intVal };

        public static int NameToLayer(string layerName) => Array.IndexOf(sLayers, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? sLayers[layer] ?? "" : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
