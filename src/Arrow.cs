/*
 * Keeps an arrow object hovering at an offset from followtarget and turned only about the vertical
 * axis toward target. Each frame it checks the player car and the target, moves and aims the
 * arrow, then hides it by zero scale when nothing applies or the target is close on the ground
 * plane.
 */
using UnityEngine;

/// <summary>
/// Arrow箭头始终指向目标物体
/// </summary>
public class Arrow : MonoBehaviour {
	//目标
	public Transform target;
	//需要放置箭头的物体
	public Transform followtarget;
	//玩家车子
	public RCCCarControllerV2 userCar;
	//高度
	private float height = 1.24f;
	//偏移
	public Vector3 offset = Vector3.zero;
	//Loader目标偏移
	public Vector3 loaderOffset = Vector3.zero;
	//目标箭头隐藏距离
	public float hideArrowDistance = 10f;
	//是否启用Loader点的偏移
	public bool isloaderTarget;
	// Use this for initialization
	void Awake () {
		// transform.root never has a parent, so this detaches the arrow to the scene top level.
		this.transform.parent = this.transform.root.parent;
	}
	
	// 获得玩家小车子
	private void GetPlayer()
	{
		followtarget = GameObject.FindGameObjectWithTag("Player").transform;
	}
	// Update is called once per frame
	public void Update () {
		if(target == null || userCar == null || (!userCar.canControl && !userCar.controlByOther)){
			this.transform.localScale = Vector3.zero;
			return;
		}
		
		//始终指向目标
		this.transform.LookAt(target);
		//修正Y轴方向
		this.transform.eulerAngles = new Vector3 (0f,
		                                          this.transform.eulerAngles.y, 
		                                          0f);
		// Without followtarget the arrow keeps its last position but still aims and hides.
		if(followtarget !=null){
			//设置箭头在目标身前位置
			if(isloaderTarget){
				this.transform.position = followtarget.transform.TransformPoint(loaderOffset);
			}
			else{
				this.transform.position = followtarget.transform.TransformPoint(offset);
			}
		}
		
		//得到当前箭头离目标的距离
		Vector3 myPosition = this.transform.position;
		Vector3 targetPosition = target.position;
		// Height is dropped so only horizontal distance counts: arrow at (0,5,0), target at
		// (6,0,8) gives 10, which is not below the default 10, so the arrow shows.
		myPosition.y = 0f;
		targetPosition.y = 0f;
		
		//距离太近隐藏箭头
		if(Vector3.Distance(myPosition, targetPosition) < hideArrowDistance){
			this.transform.localScale = Vector3.zero;
		}
		else{
			this.transform.localScale = Vector3.one;
		}
	}
}
