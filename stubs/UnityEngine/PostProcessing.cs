// Stand-in for the post-processing stack (UnityEngine.Rendering.PostProcessing): a profile holding
// settings objects with their active switch and parameters, and the volume's enabled switch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering.PostProcessing
{
    [Serializable] public class ParameterOverride<T> { public T value; public bool overrideState; public ParameterOverride() { } public ParameterOverride(T v) { value = v; } }
    [Serializable] public sealed class FloatParameter : ParameterOverride<float> { }
    [Serializable] public sealed class BoolParameter : ParameterOverride<bool> { }
    [Serializable] public sealed class ColorParameter : ParameterOverride<Color> { }

    [Serializable]
    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
        public BoolParameter enabled = new BoolParameter { value = true };
    }
    [Serializable] public sealed class AmbientOcclusion : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter { value = 0.2f }; public FloatParameter radius = new FloatParameter { value = 0.4f }; }
    [Serializable] public sealed class Vignette : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter { value = 0.3f }; }
    [Serializable] public sealed class ColorGrading : PostProcessEffectSettings { public FloatParameter postExposure = new FloatParameter(); }
    [Serializable] public sealed class Bloom : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter { value = 1f }; }
    [Serializable] public sealed class MotionBlur : PostProcessEffectSettings { public FloatParameter shutterAngle = new FloatParameter { value = 270f }; }
    [Serializable] public sealed class DepthOfField : PostProcessEffectSettings { public FloatParameter focusDistance = new FloatParameter { value = 10f }; }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
        public T AddSettings<T>() where T : PostProcessEffectSettings, new() { var s = new T(); settings.Add(s); return s; }
        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = settings.OfType<T>().FirstOrDefault();
            return outSetting != null;
        }
        public bool HasSettings<T>() where T : PostProcessEffectSettings => settings.OfType<T>().Any();
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile sharedProfile;
        public PostProcessProfile profile { get => sharedProfile; set => sharedProfile = value; }
        public bool isGlobal = true;
        public float weight = 1f;
        public float priority;
    }
    public sealed class PostProcessLayer : MonoBehaviour { }
}

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
        public static ScriptableObject CreateInstance(Type t) => (ScriptableObject)Activator.CreateInstance(t);
    }
}
