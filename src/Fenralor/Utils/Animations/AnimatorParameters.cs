using System;
using UnityEngine;

namespace Fenralor.Utils.Animations
{
    /// <summary>
    /// An animator parameter chosen in the inspector by name, with the value to set it to.
    /// </summary>
    [Serializable]
    public abstract class AnimatorParameter<T>
    {
        [SerializeField] private string parameterName;
        [SerializeField] private T value;

        public int ParameterHash { get { return Animator.StringToHash(parameterName); } }
        public T Value { get { return value; } }
    }

    [Serializable]
    public class AnimatorBoolParameter : AnimatorParameter<bool> { }

    [Serializable]
    public class AnimatorIntParameter : AnimatorParameter<int> { }

    [Serializable]
    public class AnimatorFloatParameter : AnimatorParameter<float> { }
}
