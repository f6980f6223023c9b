/*
 * Activates a box object and gives both of its mesh renderers one shared material chosen by an
 * integer ID.
 */
using UnityEngine;

public class UI_Shop_Model_BoxCtrl : MonoBehaviour
{
	public Material WoodenMat;
	
	public Material BrozenMat;
	
	public Material SivlerMat;
	
	public Material GoldenMat;
	
	public MeshRenderer BoxRender1;
	
	public MeshRenderer BoxRender2;
	
	public void SetCurrentBox(int ID)
	{
		gameObject.SetActiveRecursively(true);
		// IDs 0 to 3 select WoodenMat, BrozenMat, SivlerMat and GoldenMat in that order. Any other
		// ID still activates the object but leaves both renderers' materials unchanged. Assigning
		// sharedMaterial changes the material asset used by the renderer.
		switch (ID)
		{
			case 0:
				BoxRender1.sharedMaterial = WoodenMat;
				BoxRender2.sharedMaterial = WoodenMat;
				break;
			case 1:
				BoxRender1.sharedMaterial = BrozenMat;
				BoxRender2.sharedMaterial = BrozenMat;
				break;
			case 2:
				BoxRender1.sharedMaterial = SivlerMat;
				BoxRender2.sharedMaterial = SivlerMat;
				break;
			case 3:
				BoxRender1.sharedMaterial = GoldenMat;
				BoxRender2.sharedMaterial = GoldenMat;
				break;
		}
	}
	
}
