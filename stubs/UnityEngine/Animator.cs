// Stand-in for the Unity engine: keeps an animator's parameters and current state. The clips are
// missing art: a trigger enters the state of its name, Play enters a state, nothing else moves.
// The console is the screen: each move asked of it prints a line with its object's name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1;
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private string state = "Idle";

        public int layerCount
        {
            get { return 1; }
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            if (value)
            {
                Show(name);
            }
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out var v) && (bool)v;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            return parameters.TryGetValue(name, out var v) ? (float)v : 0;
        }

        public void SetTrigger(string name)
        {
            state = name;
            Show(name);
        }

        public void Play(string stateName)
        {
            state = stateName;
            Show(stateName);
        }

        void Show(string move)
        {
            Console.WriteLine(gameObject.name + ": " + move);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo("Base Layer." + state);
        }

        public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart, MatchTargetWeightMask weightMask, float startNormalizedTime, float targetNormalizedTime)
        {
        }
    }
}
