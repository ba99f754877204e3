using UnityEngine;
using System;
using System.Reflection;

/// <summary>
/// Starts the launch (config, then hall) and loads the hall's and the games' assemblies.
/// </summary>
public class VelnetraSDK : MonoBehaviour
{
	private static VelnetraSDK self = null;
	public static VelnetraSDK Self
	{
		get{
			return self;
		}
	}

	void Awake()
	{
		self = this;
	}

	void Start()
	{
		VelnetraRes.Self.Update_Folder("config", HotVersionData.UseUpdate);
	}

	public void LoadHallDll(string gname, byte[] dll)
	{
		LoadDll(dll);
	}

	public void LoadGameDll(string gname, byte[] dll)
	{
		LoadDll(dll);
	}

	/// <summary>
	/// 加载程序集,把其中的每个MonoBehaviour加到这个GameObject上
	/// </summary>
	void LoadDll(byte[] dll)
	{
		Assembly asm = Assembly.Load(dll);
		foreach (Type t in asm.GetExportedTypes())
		{
			if (t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract)
			{
				gameObject.AddComponent(t);
			}
		}
	}
}
