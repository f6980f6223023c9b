/*
 * Trigger-side component whose player field links the collider to its Player.
 */
using UnityEngine;

//挂在主角身上的触发区域：任务、传送门、掉落物等触发器碰到它时，由它找到主角
public class ColliderReceive : MonoBehaviour
{
	public Player player;
}
