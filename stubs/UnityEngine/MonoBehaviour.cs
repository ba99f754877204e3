// Stand-in for the Unity engine (not the real one): the script component that PlayerLoop drives.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public void StartCoroutine(IEnumerator routine)
		{
			PlayerLoop.StartCoroutine(routine);
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public class HideInInspector : System.Attribute
	{
	}
}
