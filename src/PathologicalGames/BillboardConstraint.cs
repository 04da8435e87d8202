/*
 * Keeps this object turned to the view direction of a camera that is found by name, on Awake or
 * through SetNewCamera.
 */
using UnityEngine;

namespace PathologicalGames
{
	[AddComponentMenu("Path-o-logical/UnityConstraints/Constraint - Billboard")]
	public class BillboardConstraint : LookAtBaseClass 
	{
		public bool vertical = true;
		
		// Name of the camera to face
		public string lookAtCamera = "PlayerSelectCam";
		

		public void SetNewCamera(string newLookAtCamera)
		{
			this.lookAtCamera = newLookAtCamera;
			ScanCameras();
		}

		void ScanCameras()
		{

			// Takes the first match found; if no camera has that name, target stays unchanged.
			var cameras = FindObjectsOfType(typeof(Camera)) as Camera[];
			
			foreach(var camera in cameras)
			{
				if ( camera.name == this.lookAtCamera) 
				{
					target = camera.transform;
					break;
				}
			}
		}
		
		
		protected override void Awake()
		{
			base.Awake();
			ScanCameras();
		}

		protected override void OnConstraintUpdate()
		{
			// The point one unit behind the camera's facing direction makes the object face the
			// same way as the camera, not toward its position.
			Vector3 pos = xform.position + target.rotation * Vector3.back;
			
			var upVect = Vector3.up;
			if ( vertical == true ) {
				upVect = target.rotation * Vector3.up;
			}
			else {
				// Matching heights allows turning only around the world vertical axis.
				pos.y = xform.position.y;
			}
			var tarDir = pos - xform.position;
			
			Quaternion tempQ = Quaternion.LookRotation(tarDir, upVect);
			this.xform.rotation = base.GetUserLookRotation(tempQ);
		}
	}
}
