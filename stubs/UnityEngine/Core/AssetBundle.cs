/*
 * A bodiless AssetBundle that cannot be constructed, lacking Unity's loading and unloading
 * members.
 */
using System;
using UnityEngine.Bindings;
using UnityEngine.Scripting;
using UnityEngine.SceneManagement;
using UnityEngine.Playables;
namespace UnityEngine
{
      public class AssetBundle : Object
    {
        // The assetBundle cannot be instantiated
        private AssetBundle() {}
    }
}
