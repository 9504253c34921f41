using UnityEngine;

public class touchAction : MonoBehaviour {
	/// <summary>
	/// (-1,-1) marks "no finger down", so the first move after a lift only records its point.
	/// </summary>
	private Vector2 lastPos;
	private float rotateSpeed = 0.3f;
	void Start () {
	

	}
	
	// Update is called once per frame
	void Update () {
		//手指离开屏幕
		if(Input.touchCount <= 0)
			lastPos = new Vector2(-1, -1);
		//判断触摸接触屏幕且是手指接触屏幕数量为1（即单点触控的动作）
		if(Input.touchCount == 1)
		{
			//触摸到屏幕的移动阶段
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				//获取当前手指所接触屏幕的信息类
				Touch touch = Input.GetTouch(0);
				if(lastPos[0]!=-1&&lastPos[1]!=-1)
				{
					//用当前的手指触摸到屏幕的位置，减去前一帧手指触摸到屏幕的位置，就得到了一个变化的量
					Vector2 deltaPos = touch.position - lastPos;//野区变化的量来使得相机旋转视野

					//判断移动方向是否是左右方向 
					if(Mathf.Abs(deltaPos[0]) < 99)
					{
						// Jumps of 99 pixels or more in one frame are ignored, which suppresses
						// the spin after a finger is lifted and put down elsewhere. A 10 px drag
						// turns 3 degrees.
						transform.Rotate(Vector3.down * deltaPos[0] * rotateSpeed, Space.World);

					}
					//拿到当前的位置，记录下来。
					lastPos = touch.position;
				}
				//否则，没有使得相机旋转
				else
					//拿到当前的位置，记录下来。
					lastPos = touch.position;
			}
		}
	}
}
