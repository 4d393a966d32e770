/*
 * Places this object at an offset from positionTarget, optionally aims it at target with an extra
 * rotation, and stretches chosen axes by the distance between the two transforms.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LookTarget : MonoBehaviour {
	public Transform target;
	public Transform positionTarget;
	public bool lookRotationFlag = true;
	public Vector3 positionOffset;
	public Vector3 rotateOffeset;
	//缩放方向
	public bool scaleZ;
	public bool scaleY;
	public bool scaleX;
	//单位长度
	public float unitLength = 1;
	public bool executeInEditMode = false;
	public float scaleValue = 0;
	//目标的缩放大小
	public Vector3 targetScale = Vector3.zero;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(positionTarget == null || target == null){
			return;
		}
		// ExecuteInEditMode runs Update in the editor too, so this flag decides whether edit mode
		// moves the object.
		if(executeInEditMode || Application.isPlaying){
			//设置位置
			transform.position = positionTarget.TransformPoint(positionOffset) ;
			//朝向设定目标
			if(lookRotationFlag){
				transform.LookAt(target);
				//偏移
				transform.Rotate(rotateOffeset);
			}
			//设置缩放
			targetScale = Vector3.one;
			// Distance 6 with unitLength 2 gives 3 on each flagged axis, while unflagged axes stay
			// 1.
			scaleValue = Vector3.Distance(target.position, positionTarget.position) / unitLength;
			if(scaleX){
				targetScale.x = scaleValue;
			}
			if(scaleY){
				targetScale.y = scaleValue;
			}
			if(scaleZ){
				targetScale.z = scaleValue;
			}		
			transform.localScale = targetScale;
		}
	}
}
