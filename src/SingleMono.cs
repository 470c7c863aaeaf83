/*
 * Keeps one component per type T: Instance returns the registered one or creates a GameObject
 * holding it, and Awake destroys later duplicates. The derived class also keeps the surviving
 * instance's root across scene loads.
 */
using UnityEngine;

public abstract class SingleMono<T> : MonoBehaviour where T:SingleMono<T>{
	static T  instance;
	public static T Instance
	{
		get{
			if(instance==null)	{
				instance=new GameObject(typeof(T).ToString()).AddComponent<T>();
			}
		 return instance;
		}	
	}

	protected bool Awake()
	{
		if(instance!=null)
		{
			if(instance!=this)
			{
				Debug.Log(string.Format("删除不唯一的单例在:{0}<{1}>",gameObject.name,GetType().ToString()));
			  enabled=false;
			  Destroy(gameObject);
			  return false;
			}
		}else
		{
			instance=this as T;
		}
		return true;
	}
}

public class SingleMonoDontDestroyOnLoad<T> : SingleMono<T> where T:SingleMonoDontDestroyOnLoad<T>{
	protected void Awake(){
		if(base.Awake()){
		DontDestroyOnLoad(gameObject.transform.root.gameObject);
		}
	}
}
