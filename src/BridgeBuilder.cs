/*
 * Builds a hinged plank bridge between pointA and pointB while the track is being edited,
 * rebuilding it when the span length or isDown changes. Update measures the span, turns both end
 * parents to face each other, and starts the ReBuild coroutine. The coroutine's canBuild flag
 * keeps two rebuilds from overlapping. Planks are cloned from refPlank, parented to pointA and
 * chained by hinges from parentA's rigidbody to parentB's.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ System.Serializable]
public class BridgeBuilder : MonoBehaviour {

	public Transform pointA;
	public Transform pointB;
	public Transform anchorA;
	public Transform anchorB;
	public GameObject refPlank;
	public bool isDown=true;

	List<GameObject> joints;
	HingeJoint hJoint;
	GameObject intPlank;
	Transform parentA, parentB;
	Transform myTransform;
	Vector3 dirVect;
	Vector3 dirVect2;
	float bridgeWidth = 0.3f;
	float maxBreakDistence;
	float pAngle;
	int bridgeDetail;
	int prevDetail;
	int i;
	bool hasErasedBridge;
	bool canBuild;
	bool prevDown = true;
	
		// Use this for initialization
		public virtual void  Start (){
		Prepare();
		}
		
		public virtual void  Prepare (){
		myTransform = transform;
		joints = new List<GameObject>();
		parentA = pointA.parent;
		parentB = pointB.parent;
		anchorA.parent = parentA;
		anchorB.parent = parentB;
		canBuild = true;
		}
		
		// Update is called once per frame
		public virtual void  Update (){
		if (GUISettingss.isPlayStarted)
			return;
		dirVect = pointB.position - pointA.position;
		// One plank per 51.5 units of span, plus one. For example, a span of 160 gives detail 3
		// and four planks, while spans under 51.5 give none.
		bridgeDetail = Mathf.FloorToInt(dirVect.magnitude / 51.5f);
		if (canBuild)
			if (prevDetail != bridgeDetail || prevDown != isDown)
		{
			StartCoroutine(ReBuild());
		}
		
		// Angle of the span in the XY plane, in degrees. Atan2(0,1) is zero, so a span of
		// (10,10,0) gives 45.
		pAngle = Mathf.Rad2Deg * (Mathf.Atan2 (dirVect.y, dirVect.x) - Mathf.Atan2 (0,1));
		
		parentA.rotation = Quaternion.Euler(-pAngle,90F, 0F);
		parentB.rotation = Quaternion.Euler( pAngle,270F, 180F);
		}
		
		public virtual IEnumerator  ReBuild (){
		canBuild = false;
		prevDetail = bridgeDetail;
		prevDown = isDown;
		DestroyBridge();
		// Waiting one frame lets Unity finish destroying the old planks before new ones are
		// placed.
		yield return null;
		BuildBridge();
		canBuild = true;
		}
		
		/// <summary>
		/// Builds at once, without waiting for Update, which does nothing after play has started.
		/// </summary>
		public virtual void  ForceBuild (){
		Prepare();
		dirVect = pointB.position - pointA.position;
		bridgeDetail = Mathf.FloorToInt(dirVect.magnitude / 51.5f);
		pAngle = Mathf.Rad2Deg * (Mathf.Atan2 (dirVect.y, dirVect.x) - Mathf.Atan2 (0,1));
		parentA.rotation = Quaternion.Euler(-pAngle,90F, 0F);
		parentB.rotation = Quaternion.Euler( pAngle,270F, 180F);
		BuildBridge();
		}
		
		public virtual void  BuildBridge (){
		if (bridgeDetail<1) return;
		dirVect2 = dirVect/bridgeDetail;
		for (i=0; i<bridgeDetail+1; i++){
			GameObject plank=(GameObject) Object.Instantiate(refPlank, Vector3.zero, Quaternion.identity);
			plank.transform.position = pointA.position+dirVect2*i + new Vector3(0,0.025f,0);
			plank.transform.parent = pointA;
			plank.transform.LookAt(pointB);
			joints.Add(plank);
			
			if (i==0) {
				Quaternion rotation = joints[i].transform.localRotation;
				Vector3 euler = rotation.eulerAngles;
				// The first plank is tilted 60 degrees about its local x axis, down or up
				// depending on isDown.
				euler.x = joints[i].transform.localRotation.eulerAngles.x + 60*(isDown?1:-1);
				rotation.eulerAngles = euler;
				joints[i].transform.localRotation = rotation;
			}
			else{
				if (i==1)
				{
					Vector3 plankPos = joints[i].transform.localPosition;
					plankPos.x = 0.55f;
					joints[i].transform.localPosition = plankPos;
				}
				else{
					Vector3 plankPos = joints[i].transform.localPosition;
					// Later planks sit 1.05 apart along local x, starting from 0.55; for example,
					// i=2 lands at 1.6. They are then dropped or raised by 0.866 depending on
					// isDown.
					plankPos.x = 0.55f + 1.05f*(i-1);
					joints[i].transform.localPosition = plankPos;
				}
				
				Vector3 dropPos = joints[i].transform.localPosition;
				dropPos.y = -0.866f*(isDown?1:-1);
				joints[i].transform.localPosition = dropPos;

				joints[i].transform.localRotation = Quaternion.Euler(0, 90, 0);
			}
			if (i == bridgeDetail){
				joints[i].transform.LookAt(pointB);
			}
			// Each plank hinges on the previous plank's rigidbody, and the first on parentA's, so
			// the chain hangs from end A.
			hJoint = (HingeJoint) joints[i].AddComponent(typeof(HingeJoint));
			if (i == 0){
				hJoint.connectedBody = parentA.GetComponent<Rigidbody>();
			}
			else{
				hJoint.connectedBody = joints[i-1].GetComponent<Rigidbody>();
			}
			hJoint.enablePreprocessing = false;
			hJoint.axis = new Vector3(1,0,0);
			hJoint.anchor = new Vector3(0,-0.025f,-0.025f);
			hJoint.autoConfigureConnectedAnchor = true;
		}
		if (joints.Count >0){
			// The last plank gets a second hinge anchored at its far end, which ties the chain to
			// parentB.
			hJoint = (HingeJoint) joints[joints.Count-1].AddComponent(typeof(HingeJoint));
			hJoint.connectedBody = parentB.GetComponent<Rigidbody>();
			hJoint.enablePreprocessing = false;
			hJoint.axis = new Vector3(1,0,0);
			hJoint.anchor = new Vector3(0,-0.025f,1f);
			hJoint.autoConfigureConnectedAnchor = true;
		}
		}
		
		public virtual void  DestroyBridge (){
		for (i =0; i < joints.Count;i++){
			Object.Destroy(joints[i]);
		}
		joints = new List<GameObject>();
		}
		}
