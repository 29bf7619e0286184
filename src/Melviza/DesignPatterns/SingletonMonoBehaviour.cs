/*
 * Keeps one shared instance of component T per type, found or created lazily the first time
 * MInstance is read and then cached in a static field. A lookup that finds exactly one T in the
 * scene adopts it. A lookup that finds several destroys them all and falls through to create a
 * fresh object that survives scene loads.
 */
using UnityEngine;

namespace Melviza.DesignPatterns
{		
	public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T> 
	{
		private static T mInstance;
		
		protected SingletonMonoBehaviour ()
		{
		}		

		protected static SingletonMonoBehaviour<T> MInstance 
		{
			get 
			{	
		        // Unity's boolean test on an Object treats a destroyed component as false, so a
		        // destroyed instance triggers a new lookup.
		        if (!mInstance) 
				{
		            T[] arr = FindObjectsOfType(typeof(T)) as T[];
		            
					if (arr.Length > 0) 
					{
			            if (arr.Length == 1) 
						{
			                mInstance = arr[0];
							mInstance.gameObject.name = typeof(T).Name;
			                return mInstance;
			            }
			            // After logging, every duplicate's GameObject is destroyed, and the code
			            // continues below to build a replacement.
			            Debug.LogError("You have more than one " + typeof(T).Name + " in the scene. You only need 1, it's a singleton!");
						foreach (T t in arr) 
						{
			                Destroy(t.gameObject);
			            }
		            }			
					
		            GameObject go = new GameObject(typeof(T).Name, typeof(T));
		            mInstance = go.GetComponent<T>(); 	            
		            DontDestroyOnLoad(go);
		        }
		        return mInstance;
		    }
			set 
			{
				// A value that is not a T is stored as null.
				mInstance = value as T;
			}
		}
		
	}
}
