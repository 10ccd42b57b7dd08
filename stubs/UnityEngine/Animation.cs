// Stand-in for the engine's animation: Animator (parameters, layer weights, and states that the
// caller lays out with AddState; Play or a trigger of a state's name enters it, and a state with a
// length returns to its layer's first state when it ends), StateMachineBehaviour, and the legacy
// Animation component with clips of a given length. Nothing is drawn or posed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Avatar : Object { }
    public class ScriptableObject : Object { }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        /// <summary>
        /// Compares the bare state name only; Unity's IsName also accepts the layer-qualified path,
        /// which never matches in this stub.
        /// </summary>
        public bool IsName(string name) => stateName == name;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
    public enum AvatarIKHint { LeftKnee, RightKnee, LeftElbow, RightElbow }

    public class Animator : Behaviour, IFrameUpdated
    {
        class State { public string name; public float length; public int layer; public StateMachineBehaviour[] behaviours; }

        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        readonly List<State> states = new List<State>();
        readonly Dictionary<int, State> current = new Dictionary<int, State>();
        readonly Dictionary<int, float> stateTime = new Dictionary<int, float>();
        readonly Dictionary<int, string> pendingPlay = new Dictionary<int, string>();

        public float speed = 1;
        public Avatar avatar;

        /// <summary>Host side: lays out a state of a layer. The first state of a layer is its
        /// default; a state with a length returns to the default when it ends.</summary>
        public void AddState(string name, float length = 0, int layer = 0, params StateMachineBehaviour[] behaviours)
        {
            var s = new State { name = name, length = length, layer = layer, behaviours = behaviours };
            states.Add(s);
            if (!current.ContainsKey(layer)) { current[layer] = s; stateTime[layer] = 0; }
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetBool(string name, bool value) => bools[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float cur = GetFloat(name);
            floats[name] = dampTime <= 0 ? value : cur + (value - cur) * Mathf.Clamp01(deltaTime / dampTime);
        }
        /// <summary>
        /// In this stub a trigger enters the state that bears its name, and stays set until such a
        /// state exists; in Unity a trigger is a parameter consumed by the controller's
        /// transitions.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);

        // Inverse kinematics goals are kept; nothing is posed.
        readonly Dictionary<string, object> ik = new Dictionary<string, object>();
        public void SetIKPosition(AvatarIKGoal goal, Vector3 position) => ik["p" + goal] = position;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => ik["pw" + goal] = value;
        public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation) => ik["r" + goal] = rotation;
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => ik["rw" + goal] = value;
        public void SetIKHintPosition(AvatarIKHint hint, Vector3 position) => ik["h" + hint] = position;
        public void SetIKHintPositionWeight(AvatarIKHint hint, float value) => ik["hw" + hint] = value;
        public void SetLookAtPosition(Vector3 position) => ik["look"] = position;
        public void SetLookAtWeight(float weight) => ik["lookw"] = weight;

        public float GetLayerWeight(int layer) => layerWeights.TryGetValue(layer, out float w) ? w : layer == 0 ? 1 : 0;
        public void SetLayerWeight(int layer, float weight) => layerWeights[layer] = weight;

        public void Play(string stateName, int layer = -1)
        {
            State s = Find(stateName, layer);
            if (s == null) { Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName); return; }
            pendingPlay[s.layer] = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            if (!current.TryGetValue(layer, out State s)) return default;
            return new AnimatorStateInfo { stateName = s.name, length = s.length, normalizedTime = s.length > 0 ? stateTime[layer] / s.length : 0 };
        }

        State Find(string name, int layer) => states.Find(s => s.name == name && (layer < 0 || s.layer == layer));

        void Enter(State next)
        {
            int layer = next.layer;
            if (current.TryGetValue(layer, out State old) && old.behaviours != null)
                foreach (StateMachineBehaviour b in old.behaviours) b.OnStateExit(this, GetCurrentAnimatorStateInfo(layer), layer);
            current[layer] = next;
            stateTime[layer] = 0;
            if (next.behaviours != null)
                foreach (StateMachineBehaviour b in next.behaviours) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(layer), layer);
        }

        void IFrameUpdated.FrameUpdate(float deltaTime)
        {
            foreach (var play in new List<KeyValuePair<int, string>>(pendingPlay)) { pendingPlay.Remove(play.Key); Enter(Find(play.Value, play.Key)); }
            foreach (string trigger in new List<string>(triggers))
            {
                State s = Find(trigger, -1);
                if (s != null) { triggers.Remove(trigger); Enter(s); }
            }
            foreach (int layer in new List<int>(current.Keys))
            {
                State s = current[layer];
                stateTime[layer] += deltaTime * speed;
                if (s.length > 0 && stateTime[layer] >= s.length)
                {
                    State first = states.Find(x => x.layer == layer);
                    // Looping resets the state's time, so normalizedTime stays below 1 here; in
                    // Unity it keeps growing across loops.
                    if (first != s) Enter(first); else stateTime[layer] = 0;
                }
            }
            EngineHost.SendToObject(gameObject, "OnAnimatorMove", null);
            EngineHost.SendToObject(gameObject, "OnAnimatorIK", 0);
        }
    }

    /// <summary>Legacy animation: clips laid out with AddClip; a played clip counts as playing
    /// until its length has passed.</summary>
    public class Animation : Behaviour, IFrameUpdated
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        string playing;
        float playTime;

        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
        public AnimationClip GetClip(string name) => clips.TryGetValue(name, out AnimationClip c) ? c : null;
        public bool isPlaying => playing != null;
        public bool IsPlaying(string name) => playing == name;

        public bool Play(string animation)
        {
            if (!clips.ContainsKey(animation)) { Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            playing = animation;
            playTime = 0;
            return true;
        }
        /// <summary>
        /// Both switch at once with no fade; this Blend also replaces the playing clip and ignores
        /// targetWeight, whereas Unity's Blend mixes the clip in without stopping others.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);
        public void Blend(string animation, float targetWeight = 1, float fadeLength = 0.3f) => Play(animation);
        public void Stop() { playing = null; }

        void IFrameUpdated.FrameUpdate(float deltaTime)
        {
            if (playing == null) return;
            playTime += deltaTime;
            if (playTime >= clips[playing].length) playing = null;
        }
    }
}
