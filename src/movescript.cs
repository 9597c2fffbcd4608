/*
 * Flies a CharacterController forward under player control and guides a particle spark toward a
 * list of targets. Each frame Update reads the Horizontal and Vertical axes to rotate, and reads
 * the Fly button to start a speed ramp-up or ramp-down. It then moves along the forward direction
 * and drops to rest on any collision. A backward raycast gives the object behind the flyer a
 * translucent shader and restores the old shader when the ray leaves it. Fly state (flyStart,
 * flyStartTime, flyFlag, curSpeed) is shared by Update, handleSmoothSpeed, handleCollision and the
 * animation calls, which Update runs in that order.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(CharacterController))]
public class movescript : MonoBehaviour
{
	public float speed = 180.0f; // units per second
	public float rotationSpeedHorizontal = 50.0f;
	public float rotationSpeedVertical = 50.0f;
	public float gravity = 0.0f;
	public float fastFlyDelta = 3.0f; // for acceleration
	public float fullSpeedTime = 2.5f;
	public float rotationDamping = 2.0f;
	public AnimationClip idleAnimation;
	public AnimationClip walkAnimation;
	
	private float curSpeed;
	private float verticalSpeed;
	private float speedDamping = 1.2f;
	private bool moveHorizontal = false;
	private bool moveVertical = false;
	private float flyStartTime = 0.0f;
	private bool flyStart = false;
	private bool collisionFlags = false;
	private bool rotationFlag = false;
	private int flyFlag = 0;
	private float deltaSpeed = 0.0f;
	public float distance = 4.0f;
	private Transform tmpTrans; 
	private Shader previousShader = null;
	private Color previousColor;
	private Shader transShader;
	private Color transColor;
	private bool updating = true;
	private int scaleX = 18;
	private int scaleY = 18;
	private int scaleZ = 18;
	private bool move;
	private Vector3 pos;
	
	private float rX =  2.46467f;
	private float rY = 356.3954f;
	private float rZ = 350.2612f;
	
	private float timeDelta= 20.0f;
	private float timeCount;
	
	private float dist;
	private float tmpDist;
	
	public Transform[] baloomList;
	public Transform spark;
	private bool navigating = false;
	private int balloonCount = 0;
	private float naviTimeStart = 0.0f;
	private float naviTimeLength = 30.0f;
	
	private bool turn = false;
	private bool adjustpos = false;
	private float pZ;
	
	
	// Use this for initialization
	public void Start()
	{
		animation.wrapMode = WrapMode.Loop;
		animation[walkAnimation.name].wrapMode = WrapMode.PingPong;
		animation[idleAnimation.name].speed = 0.20f;
		// Idle sits on layer -1, below walk's layer, so walk takes over whenever it plays.
		animation[idleAnimation.name].layer = -1;
		animation.SyncLayer(0);
		animation.Stop();
		transColor = new Color(0.4f, 0.4f, 0.4f, 0.5f);
		transShader = Shader.Find("Transparent/Diffuse");
	}
	
	public void naviBalloon() {
		if(!navigating)
			return;
		// balloonCount must be a valid index into baloomList here.
		var direction = baloomList[balloonCount].position - spark.position;

		// While naviTimeStart is still in the future, the spark waits at the flyer's position.
		if(Time.time >= naviTimeStart){
		
			direction.Normalize();
			spark.particleEmitter.emit = true;
			spark.particleEmitter.worldVelocity = direction;
			if(turn){
				turn = false;
				transform.LookAt(baloomList[balloonCount]);
			}
			
			if(Vector3.Distance(spark.position, baloomList[balloonCount].position) < 60){
				// The next pause is 0.7 to 1.3 times naviTimeLength; with 30 that gives 21 to 39
				// seconds. turn makes the flyer face the target again once the pause ends.
				naviTimeStart = Time.time + (Random.value * 0.6f + 0.7f) * naviTimeLength;
				spark.particleEmitter.emit = false;
				turn = true;
			}
			// Each frame covers 0.2% of the remaining gap, so speed depends on frame rate.
			spark.position = Vector3.Lerp(spark.position, baloomList[balloonCount].position, .002f);
		} else {
			spark.position = transform.position;
		}
	}
	
	public void handleSmoothSpeed()
	{
		// A zero flyStartTime with the button released means idle, so speed is left untouched.
		if(flyStart == false && flyStartTime == 0) return; // no start fly
		
		var realSpeed = speed;
		var deltaTime = Time.time - flyStartTime;
		
		// With the defaults (3 versus 2.5) this boost comes only after full speed is reached.
		if(deltaTime >= fastFlyDelta) {
			realSpeed *= 1.2f;
		}
		
		// When slowing down, deceleration ends here. pZ picks 0 or 360, whichever is the nearer
		// level angle for adjustPos to lerp roll toward.
		if(deltaTime > fullSpeedTime) {
			if(flyStart == false) {
				flyStartTime = 0;
				animation.Stop(walkAnimation.name);
				flyFlag = 0;
				adjustpos = true;
				pZ = (transform.eulerAngles.z > 180) ? 360 : 0;
				return;
			}
			else
				deltaTime = fullSpeedTime; 
		}
		
		if(!flyStart) {
			// Cosine ease-out, where deltaTime counts from release. With speed 180 and
			// fullSpeedTime 2.5, curSpeed is 180 at 0 s, about 127 at 1.25 s and 0 at 2.5 s.
			curSpeed = realSpeed * Mathf.Cos(0.5f * Mathf.PI * deltaTime / fullSpeedTime);
			flyFlag = -1;
		}
		else if(deltaTime < fullSpeedTime) {
			// Ease-in: about 53 at 1.25 s. deltaSpeed starts equal to speed and decays each frame,
			// adding an initial burst.
			curSpeed = realSpeed * (1.0f - Mathf.Cos(0.5f * Mathf.PI * deltaTime / fullSpeedTime));
			deltaSpeed = Mathf.Lerp(deltaSpeed, 0, speedDamping* Time.deltaTime);
			curSpeed += deltaSpeed;
		}
		else 
			curSpeed = realSpeed;
	}
	
	/// <summary>
	/// Returns the flyer to the idle, non-flying state.
	/// </summary>
	public void handleCollision()
	{
		curSpeed = 0.0f;
		flyStartTime = 0;
		flyStart = false;
		animation.Stop(walkAnimation.name);
		flyFlag = 0;
	}
	
	public void playIdleAnimation()
	{
		// rotationFlag is set while either axis is held, which suppresses the idle crossfade.
		if(!rotationFlag)
			animation.CrossFade(idleAnimation.name);
	}
	
	public void playFlyAnimation()
	{
	// flyFlag 1 plays walk forward for take-off, and -1 plays it backward for landing.
	switch(flyFlag) {
		case 1:
			animation[walkAnimation.name].speed = 0.55f;
			animation.CrossFade(walkAnimation.name);
			break;
		case -1:
			animation[walkAnimation.name].speed = -0.7f;
			animation.CrossFade(walkAnimation.name);
			break;
		default :
			break;
		}
	}
	
	public void Update()
	{
		
		if(move){
			// Once timeDelta seconds pass, the slide ends and control resumes.
			if(Time.time - timeCount >= timeDelta){
				move = false;
				resume();
				return;
			}
			transform.localPosition = pos;
			transform.localPosition -= Vector3.forward * tmpDist;
			// tmpDist shrinks linearly from dist to 0 over timeDelta. For example, with dist 100
			// and timeDelta 20, it is 50 after 10 s. It is applied on the following frame.
			tmpDist = dist*(-Time.time + timeCount + timeDelta)/timeDelta;
		}
		
		// Navigation runs even while updating is false.
		naviBalloon();
		
		if(!updating )
			return;
		
		// The ray points backward, so it finds what sits behind the flyer.
		var direction = -transform.TransformDirection(Vector3.forward);
		RaycastHit hit;
		if(Physics.Raycast(transform.position, direction, out hit, distance - 0.01f))
		{
			// The check skips long names, anything at the flyer's own position, and the object
			// already faded.
			if(hit.transform.name.Length < 12 && hit.transform.position != transform.position && hit.transform != tmpTrans) {
				if(tmpTrans != null) {
					tmpTrans.renderer.material.color = previousColor;
					tmpTrans.renderer.material.shader = previousShader;
				}
			   	previousColor = hit.transform.renderer.material.color;
		    	tmpTrans = hit.transform;
		    	previousShader = tmpTrans.renderer.material.shader;
		    	tmpTrans.renderer.material.color = transColor;
		    	tmpTrans.renderer.material.shader = transShader;
		    	
			}
		}
		else if(tmpTrans != null)
		{
	    	tmpTrans.renderer.material.color = previousColor;
	    	tmpTrans.renderer.material.shader = previousShader;
		   	tmpTrans = null;
		}
		
		// While roll is being levelled, axis input is ignored. The first frame of input only sets
		// the flags, and rotation begins on the next frame.
		if(!adjustpos){
			if(Input.GetAxis("Horizontal") != 0 && !moveHorizontal)
			{
	    		moveHorizontal = true;
	    		rotationFlag = true;
		    
			}
			else if(Input.GetAxis("Horizontal") == 0 && moveHorizontal)
			{
			    moveHorizontal = false;
			    rotationFlag = false;
			}else if(Input.GetAxis("Horizontal") != 0 && moveHorizontal)
	    		transform.Rotate(0,Input.GetAxis("Horizontal") * rotationSpeedHorizontal * Time.deltaTime, 0);
		
			if(Input.GetAxis("Vertical") != 0 && !moveVertical)
			{
			    moveVertical = true;
			    rotationFlag = true;
			    
			}
			else if(Input.GetAxis("Vertical") == 0 && moveVertical)
			{
			    moveVertical = false;
			    rotationFlag = false;
			}else if(Input.GetAxis("Vertical") != 0 && moveVertical)
			{
			    transform.Rotate(Input.GetAxis("Vertical") * rotationSpeedVertical * Time.deltaTime,0,0);
			}
		
		
		}
		if(moveHorizontal || moveVertical){
			adjustpos = false;
		}
		verticalSpeed -= gravity * Time.deltaTime;


		if(!flyStart && Input.GetButton("Fly"))
		{
		    // Take-off clears roll, seeds deltaSpeed for the burst and starts the speed ramp
		    // timer.
		    flyStartTime = Time.time;
		    flyStart = true;
		    curSpeed = 0.0f;
		    deltaSpeed = speed;
		    flyFlag = 1;
		    animation.Stop(walkAnimation.name);
		    gameObject.audio.Play();
		    Vector3 angles = transform.eulerAngles;
		    angles.z = 0;
		    transform.eulerAngles = angles;
		    adjustpos = false;
		}
		else if(flyStart && !Input.GetButton("Fly"))
		{
		    flyStart = false;
		    // Restarting the timer makes the deceleration curve count from the moment of release.
		    flyStartTime = Time.time;
		    curSpeed *= 0.3f;
		    flyFlag = -1;
		    adjustpos = false;
		}
		handleSmoothSpeed();
		adjustPos();
		CharacterController controller = (CharacterController)GetComponent(typeof(CharacterController));
		Vector3 moveDirection = transform.TransformDirection(Vector3.forward);
		// Any collision flag, including contact below, stops the flight.
		collisionFlags = controller.Move(moveDirection * curSpeed * Time.deltaTime) != CollisionFlags.None;
		
		if(collisionFlags)
		{
		    handleCollision();
		}
		playFlyAnimation();
		playIdleAnimation();
	}
	
	/// <summary>
	/// Input, raycast and movement stop, but a MoveT slide and navigation keep running.
	/// </summary>
	public void stop(){
		handleCollision();
		updating = false;
	}
	public void resume(){
		curSpeed = 0.0f;
		updating = true;
		flyFlag = 0;
		flyStart = false;
		flyStartTime = 0;
	}	
	
	public void resize(){
		transform.localScale = new Vector3(scaleX,scaleY,scaleZ);
		distance = 45;
	}
	
	public void MoveT(){
		move = true;
		// This starts the timed slide; dist is measured from the current local position.
		pos = new Vector3(-456.2286f, -29.2209f,  51.65979f);
		Quaternion rotation = transform.rotation;
		rotation.x = 0;
		rotation.y = 0;
		rotation.z = 0;
		transform.rotation = rotation;
		timeCount = Time.time;
		dist = Vector3.Distance(pos,transform.localPosition);
		tmpDist = dist;
	}
	
	public void naviStart(){
		navigating = true;
		// At most 13 targets are visited. A new start resets the spark to the flyer and lets it
		// move at once.
		if(balloonCount >= 13)
			navigating = false;
		else {
			naviTimeStart = Time.time;
			spark.particleEmitter.emit = true;
			spark.position = transform.position;
		}
	}
	
	public void adjust(){
		if(balloonCount < 13)
			transform.LookAt(baloomList[balloonCount]);
	}
	
	public void switchBalloon(){
		navigating = false;
		// Navigation stays off until naviStart or Navi is called.
		balloonCount++;
		spark.position = transform.position;
	}
	
	private void adjustPos(){
		if(adjustpos){
			Vector3 angles = transform.eulerAngles;
			// Roll is lerped toward pZ. For example, z 90 with dt 0.02 gives 90 - 90*0.09 = 81.9,
			// and it snaps to 0 once within 20 degrees of level.
			angles.z = Mathf.Lerp(transform.eulerAngles.z, pZ, 4.5f*Time.deltaTime);
			transform.eulerAngles = angles;
			if(transform.eulerAngles.z < 20 || transform.eulerAngles.z > 340){
				angles = transform.eulerAngles;
				angles.z = 0;
				transform.eulerAngles = angles;
				adjustpos = false;
			}
		}
	}
	/// <summary>
	/// Toggles navigation without resetting the spark or its timer.
	/// </summary>
	public void NoNavi(){
		navigating = false;
	}
	
	public void Navi(){
		navigating = true;
	}
}
