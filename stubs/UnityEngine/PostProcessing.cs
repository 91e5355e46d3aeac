// Stand-in for the post-processing stack (UnityEngine.Rendering.PostProcessing): a profile holding
// settings objects with their active switch and parameters, and the volume's enabled switch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering.PostProcessing
{
    [Serializable] public class ParameterOverride<T> { public T value; }
    [Serializable] public sealed class FloatParameter : ParameterOverride<float> { }

    [Serializable]
    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
    }
    [Serializable] public sealed class AmbientOcclusion : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter { value = 0.2f }; public FloatParameter radius = new FloatParameter { value = 0.4f }; }
    [Serializable] public sealed class Vignette : PostProcessEffectSettings { }
    [Serializable] public sealed class ColorGrading : PostProcessEffectSettings { }
    [Serializable] public sealed class Bloom : PostProcessEffectSettings { }
    [Serializable] public sealed class MotionBlur : PostProcessEffectSettings { }
    [Serializable] public sealed class DepthOfField : PostProcessEffectSettings { }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
        public T AddSettings<T>() where T : PostProcessEffectSettings, new() { var s = new T(); settings.Add(s); return s; }
        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = settings.OfType<T>().FirstOrDefault();
            return outSetting != null;
        }
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile sharedProfile;
        /// <summary>
        /// The profile getter returns the shared profile itself in this stub, so any change reaches
        /// every user of that profile; in the post-processing stack it gives an instance copied for
        /// this volume on first use.
        /// </summary>
        public PostProcessProfile profile { get => sharedProfile; set => sharedProfile = value; }
    }
}

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }
}
