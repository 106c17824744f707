// Stand-in for Unity's animation types (Animator, AnimatorStateInfo, Animation, clips, curves): parameters are kept, nothing plays.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public string[] layers = { "Base Layer" };	// host code: the layers the controller asset holds
	}
	public class AnimationClip : Object { }
	public class AnimationCurve { }

	// No state machine runs: a state info is the blank one (no tag, time 0) unless the host set one (Animator.SetStateInfo).
	public struct AnimatorStateInfo
	{
		internal string tag;
		internal float time;
		internal int hash;
		public float normalizedTime => time;
		public int nameHash => hash;
		public bool IsTag(string tag) => this.tag == tag;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;
		public int layerCount => runtimeAnimatorController != null ? runtimeAnimatorController.layers.Length : 0;
		public static int StringToHash(string name) { int h = 0; foreach (char c in name) h = h * 31 + c; return h; }
		public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
		public void SetBool(int id, bool value) => parameters[id] = value;
		public bool GetBool(string name) => GetBool(StringToHash(name));
		public bool GetBool(int id) => parameters.TryGetValue(id, out object v) && (bool)v;
		public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
		public void SetFloat(int id, float value) => parameters[id] = value;
		public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
		public string GetLayerName(int layerIndex) => runtimeAnimatorController.layers[layerIndex];
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => states.TryGetValue((layerIndex, false), out AnimatorStateInfo i) ? i : default;
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => states.TryGetValue((layerIndex, true), out AnimatorStateInfo i) ? i : default;
		// Host code (tests, Player): the state a clip would have reached, by its tag and normalized time (and its
		// "Layer.State" name).
		readonly Dictionary<(int, bool), AnimatorStateInfo> states = new Dictionary<(int, bool), AnimatorStateInfo>();
		public void SetStateInfo(int layerIndex, string tag, float normalizedTime, bool next = false, string name = "") =>
			states[(layerIndex, next)] = new AnimatorStateInfo { tag = tag, time = normalizedTime, hash = StringToHash(name) };
		public bool IsInTransition(int layerIndex) => false;
		public void Update(float deltaTime) { }
	}

	public class Animation : Behaviour
	{
		public bool Play() => true;
		public void Stop() { }
	}
}
