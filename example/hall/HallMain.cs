// The smallest hall: one MonoBehaviour that the launcher adds once it has loaded this assembly.
using UnityEngine;

public class HallMain : MonoBehaviour
{
	void Start()
	{
		Debug.Log("hall: started");
	}
}
