/*
 * Drives a camera that orbits this transform's position and eases each frame toward a target view
 * chosen from the selected mission chapter. The target is a neutral view, a view looking back at
 * the centre past a Location, or an ISS view looking at the Location itself.
 * ChapterSelectionService picks targetLocation, CalculateOffset turns it into a CameraData target,
 * and LateUpdate blends currentData toward it in spherical coordinates before placing the camera.
 * Dragging on the child sphere collider works only with no target; it turns every child Rotate and
 * switches to a detached mode that keeps the camera where it is. LateUpdate also writes into the
 * static LocationReached whether the camera has arrived.
 */
using System.Collections.Generic;
using Swizzle;
using Fenralor.Utils;
using Fenralor.Utils.Services;
using UnityEngine;


namespace Game {


    public class EarthController : MonoBehaviour {

        //checks if the player while in the location zoom can move forward
        public static bool LocationReached = false;

        [SerializeField]
        private Transform Camera;
        [SerializeField]
        private Transform Earth;
        [SerializeField]
        private Transform ISS;
        [SerializeField]
        private float LineThickness = 0.005f;
        [SerializeField]
        private Material lineMaterial;

        private ChapterSelectionService chapterSelect;
        private List<Location> locations;
        private Location targetLocation;
        /// <summary>
        /// Camera offset from this transform at Awake. Its length is the neutral orbit distance and
        /// the base that Location.ZoomPercentage scales.
        /// </summary>
        private Vector3 neutralOffset;
        /// <summary>
        /// Camera pose being eased toward the target each LateUpdate. Its Offset is relative to
        /// this transform's position.
        /// </summary>
        private CameraData currentData;
        private List<Rotate> rotates;
        /// <summary>
        /// Set by a drag when there is no target and cleared on chapter selection. While it is set,
        /// CalculateOffset returns currentData, so the camera stops moving.
        /// </summary>
        private bool detached;
        private SphereRotateInteraction rotateInteractor;    

        protected void Awake()
        {
            chapterSelect = GlobalServiceLocator.Instance.Get<ChapterSelectionService>();
            // Locations must be gathered before OnChapterSelected below searches them for the
            // current chapter.
            locations = new List<Location>(GetComponentsInChildren<Location>());
            rotates = new List<Rotate>(GetComponentsInChildren<Rotate>());
            // Read before any camera movement, so the scene's starting camera placement defines
            // the neutral view.
            neutralOffset = Camera.position - transform.position;
            // Picks the initial target from the chapter already selected, because the OnEnable
            // subscription only catches later changes.
            OnChapterSelected(chapterSelect.Chapter);
            // currentData starts equal to the target, so no easing happens on the first frame.
            currentData = CalculateOffset(targetLocation);
            detached = false;
            // Takes the first SphereCollider found under this object and adds the drag interaction
            // to it. Drag movement feeds CalculateInput, and drag end calls SetPauseToFalse.
            GameObject sphere =  GetComponentInChildren<SphereCollider>().gameObject;
            rotateInteractor = sphere.AddComponent<SphereRotateInteraction>();
            rotateInteractor.MouseDragEvent += CalculateInput;
            rotateInteractor.EndDragEvent += SetPauseToFalse;

            // Builds a circle under this transform at the ISS pose, so it turns with the Earth.
            // Its radius is the x of the ISS's first child's local position.
            GameObject line = new GameObject("Line");
            line.transform.parent = transform;
            line.transform.position = ISS.position;
            line.transform.rotation = ISS.rotation;
            float radius = ISS.GetChild(0).localPosition.x;
            CircularLineRendererCreator creator = new CircularLineRendererCreator(line.transform, radius, lineMaterial , 180, LineThickness);
            creator.Create();
        }

        private void OnEnable()
        {
            chapterSelect.OnChapterSelected += OnChapterSelected;
           
        }

        private void OnDisable()
        {
            chapterSelect.OnChapterSelected -= OnChapterSelected;
        }

        private void OnChapterSelected(MissionChapter chapter)
        {
            // None clears the target and gives the neutral view. For other chapters the last
            // Location with a matching Chapter wins; if none matches, targetLocation keeps its
            // previous value.
            if (chapter == MissionChapter.None) {
                targetLocation = null;
            } else {
                for (int i = 0 ; i < locations.Count ; i++) {
                    if (locations[i].Chapter == chapter) {
                        targetLocation = locations[i];
                    }
                }
            }
            // Any selection resumes rotation and ends detached mode, so the camera starts easing
            // toward the new target.
            Pause(false);
            detached = false;
        }

        private void SetPauseToFalse()
        {
            // Ending a drag resumes rotation only in the neutral view. With a target, the pause
            // state is left to UpdateLocationReached.
            if (targetLocation == null) {
                Pause(false);
            }
        }

        private void Pause(bool to)
        {
            for (int i = 0 ; i < rotates.Count ; i++) {
                rotates[i].Paused = to;
            }
        }

        /// <summary>
        /// Camera pose: Offset from this transform to the camera, the point to look at, the up
        /// vector, and the orbit distance Length.
        /// </summary>
        private struct CameraData
        {
            public Vector3 Up;
            public Vector3 Lookat;
            public Vector3 Offset;
            public float Length;
        }

        /// <summary>
        /// Radius, Theta in degrees from Vector3.up, and Phi as a signed angle from
        /// Vector3.forward. Blending these moves the camera around the centre instead of straight
        /// through it.
        /// </summary>
        private struct SphericalCoordinates
        {
            public readonly float Radius;
            public readonly float Theta;
            public readonly float Phi;

            public SphericalCoordinates(Vector3 Offset)
            {
                Radius = Offset.magnitude;
                Theta = Vector3.Angle(Vector3.up, Offset);
                // Phi comes from Offset.xoz() measured by Fenralor.Utils.Math.SignedAngle against
                // Vector3.forward.
                Phi = Fenralor.Utils.Math.SignedAngle(Vector3.forward, Offset.xoz());
            }


            public SphericalCoordinates (float radius, float theta , float phi)
            {
                Radius = radius;
                Theta = theta;
                Phi = phi;
            }



            /// <summary>
            /// Tips (0, Radius, 0) by Theta about x, then turns it by Phi about y, giving an offset
            /// of length Radius.
            /// </summary>
            public static Vector3 ToCartesian(SphericalCoordinates coords)
            {
                Vector3 horizontal = new Vector3(0 , coords.Radius , 0);
                Quaternion thetaRotation = Quaternion.Euler(coords.Theta,0, 0);
                Quaternion phiRotation = Quaternion.Euler( 0, coords.Phi, 0);

                return phiRotation * thetaRotation * horizontal;
            }

            public static SphericalCoordinates Lerp(SphericalCoordinates a , SphericalCoordinates b , float t)
            {
                float newRadius = Mathf.Lerp(a.Radius, b.Radius, t);
                float newTheta = Mathf.Lerp(a.Theta , b.Theta , t);
                float phi = a.Phi;
                // When the end angle is more than 180 degrees ahead, 360 is added to the start so
                // the blend takes the short way. For example, a.Phi -170 and b.Phi 170 become 190
                // to 170, a 20 degree turn instead of 340.
                if ((b.Phi - a.Phi) > 180f)
                {
                    phi = 360f + a.Phi;
                }
                float newPhi = Mathf.Lerp(phi, b.Phi, t);
                return new SphericalCoordinates(newRadius, newTheta, newPhi);
            }
        }

        private CameraData CalculateDetached()
        {
            // Returning the current pose as the target keeps the camera where the drag left it.
            return currentData;
        }

        private CameraData CalculateNeutral()
        {
            return new CameraData{ Length = neutralOffset.magnitude, Up = Vector3.up, Offset = neutralOffset, Lookat = transform.position};
        }

        private CameraData CalculateISS(Location location)
        {
            CameraData data = new CameraData();
            // ISS view: the camera sits Length along the Location's forward, measured from the
            // Location, and looks at the Location. A neutral distance of 10 with ZoomPercentage
            // 0.3 gives a Length of 3.
            data.Length = neutralOffset.magnitude * location.ZoomPercentage;
            data.Up = targetLocation.Up;
            data.Offset = ((location.transform.position - transform.position) + (location.transform.forward * data.Length));
            data.Lookat = location.transform.position;
            return data;

         }

        private CameraData CalculateLocation(Location location)
        {
            CameraData data = new CameraData();
            data.Length = neutralOffset.magnitude * location.ZoomPercentage;
            data.Up = targetLocation.Up;
            // Location view: the camera sits at distance Length on the line from the centre
            // through the Location and looks back at the centre.
            data.Offset = (location.transform.position - transform.position).normalized * data.Length;
            data.Lookat = transform.position;
            return data;
        }

        private CameraData CalculateOffset(Location location)
        {
            // Detached mode overrides any target; only OnChapterSelected clears it.
            if (detached)
            {
                return CalculateDetached();
            }
            if (location == null) {
                return CalculateNeutral();
            } else
            {
                if (location.Chapter == MissionChapter.ISS)
    
                {
                    return CalculateISS(location);
    
                }
                return CalculateLocation(location);
            }
        }

        private void CalculateInput()
        {
            if (Input.touchCount > 0 || Input.GetMouseButton(0))
            {
                // With a target, drags are ignored, so a location view cannot be detached.
                if (targetLocation != null)
                {
                    return;
                }
                detached = true;

                float dpi = Screen.dpi;
                // Screen.dpi reports 0 when Unity cannot determine it. In that case 360 is used so
                // the division stays finite.
                if (dpi < 1)
                {
                    dpi = 360;
                }

                if (Input.touchCount > 0)
                {
                    
                    Touch firstTouch = Input.GetTouch(0);

                    for (int i = 0; i < rotates.Count; i++)
                    {
                        // Horizontal drag in inches, times 100, becomes a turn about -up. A 36
                        // pixel swipe at 360 dpi adds a y of -10 to each Rotate.
                        rotates[i].Add(-Vector3.up * (firstTouch.deltaPosition.x/dpi) * 100);
                    }

                }
                else
                {
                    // Mouse input scales the "Mouse X" axis value by dpi in the same way as touch.
                    float deltaX = Input.GetAxis("Mouse X");
                    for (int i = 0 ; i < rotates.Count ; i++) {
                        rotates[i].Add(-Vector3.up * (deltaX/dpi) * 100);
                    }
                }
                
                // Sets Paused on every Rotate. SetPauseToFalse clears it when the drag ends with
                // no target.
                Pause(true);

            }
        }

        private void LateUpdate()
        {
            // The target is recomputed every frame, so chapter changes and moving Locations are
            // followed.
            CameraData targetData = CalculateOffset(targetLocation);
            SphericalCoordinates targetSpCoord = new SphericalCoordinates(targetData.Offset);
            SphericalCoordinates currentSpCoord = new SphericalCoordinates(currentData.Offset);
            // With t = Time.deltaTime, each frame covers that fraction of the remaining gap, about
            // 1.7% at 60 fps, so motion slows as it closes in. Radius, Theta and Phi are blended
            // separately.
            SphericalCoordinates newSp = SphericalCoordinates.Lerp(currentSpCoord, targetSpCoord, Time.deltaTime * 1);
            currentData.Offset = SphericalCoordinates.ToCartesian(newSp);
            currentData.Up = Vector3.Slerp(currentData.Up, targetData.Up, Time.deltaTime * 1);
            currentData.Lookat = Vector3.Lerp(currentData.Lookat, targetData.Lookat, Time.deltaTime * 1);
            // The camera looks from its position toward Lookat, using the eased up vector.
            Camera.position = transform.position + (currentData.Offset);
            Camera.rotation = Quaternion.LookRotation((currentData.Lookat - Camera.position).normalized, currentData.Up);
            // Runs after the camera is placed, so the check sees this frame's position.
            UpdateLocationReached();
        }
        
        private void UpdateLocationReached()
        {
            //edit this value to adjust the minimum distance for the player to move after arriving at destination
            if (targetLocation != null)
            {
                // Arrival radius is 0.05 normally and 0.1 for the ISS chapter.
                float minDistanceForZoom = 0.05f;     
                
                if(targetLocation.Chapter == MissionChapter.ISS)
                {
                    minDistanceForZoom = 0.1f;
                }

                CameraData targetData = CalculateOffset(targetLocation);
                // Distance is taken between Camera.position and targetData.Offset.
                float distanceToTarget = Vector3.Distance(Camera.position, targetData.Offset);

                if (distanceToTarget < minDistanceForZoom && targetLocation != null)
                {
                    //this is the case where the player has successfully reached the location
                    LocationReached = true;
                    // On arrival, rotation is paused and LocationReached is set. Any other frame
                    // clears LocationReached but leaves the pause as it is.
                    Pause(true);


                }
                else
                {
                    //this is the case where either the player has scrolled all the way out of location zoom level or is in the middle of locaiton zoomin/out
                    LocationReached = false;                  
                }

            }
            else
            {
                LocationReached = false;
                
            }

        }

    }
}
