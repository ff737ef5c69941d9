using UnityEngine;

namespace Game
{
	/// <summary>
	/// Class responsible for creating a line renderer to show the path the ISS follows around the Earth. 
	/// </summary>

	public class ISSLineCreator : MonoBehaviour {

		[SerializeField]
		private Transform ISSOrbitCenter;

		[SerializeField]
		private Transform ISS;

		[SerializeField]
		private Material lineMaterial;

		[SerializeField]
		private float LineThickness = 0.002f;
			
		// Use this for initialization
		protected void Awake () 
		{
			//create a container transform, so that the line offset corrections I have programmed are at 0,0,0 correctly.
			GameObject container = new GameObject("Line");
			// The line is drawn in the container's space, so placing the container at the orbit
			// center centres the circle on it.
			container.transform.parent = this.transform;

			//this position should match the orbit center.
			container.transform.position = ISSOrbitCenter.position;
			container.transform.rotation = ISSOrbitCenter.rotation;

			//distance from orbit center to ISS gives us the orbit radius.
			float lineRadius = Vector3.Distance(ISSOrbitCenter.position, ISS.position);

			// 180 is passed as the point count for the circle.
			CircularLineRendererCreator creator = new CircularLineRendererCreator(container.transform, lineRadius, lineMaterial, 180, LineThickness);
			creator.Create();
		}
	}
}
