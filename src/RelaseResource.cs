/*
 * Keeps a list of texture objects for the Inspector. Unity's OnDestroy here is empty. OnDestroy2
 * unloads the textures of RawImage components on this object and its children, then unloads unused
 * assets and forces a collection.
 */
using UnityEngine;

public class RelaseResource : MonoBehaviour
{
	public GameObject[] oTextureObjs;
	
	void Start()
    {		
	}
	
	void Update ()
    {
	}

    private void OnDestroy2()
    {
        GlobalSetting.core.Print("RelaseResource.OnDestroy...........");
        UnityEngine.UI.RawImage[] Comp = this.GetComponents<UnityEngine.UI.RawImage>();
        foreach (UnityEngine.UI.RawImage obj in Comp)
        {
            Resources.UnloadAsset(obj.texture);
        }
        UnityEngine.UI.RawImage[] Comp2 = this.GetComponentsInChildren<UnityEngine.UI.RawImage>();
        foreach (UnityEngine.UI.RawImage obj in Comp2)
        {
            Resources.UnloadAsset(obj.texture);
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    private void OnDestroy()
    {
    }
}
