// Stand-in for Standard Assets' NoiseEffect image effect (global in Unity 4, in UnityStandardAssets.ImageEffects later): it draws nothing here.
public class NoiseEffect : UnityEngine.MonoBehaviour { }

namespace UnityStandardAssets.ImageEffects
{
	public class NoiseEffect : global::NoiseEffect { }
}
