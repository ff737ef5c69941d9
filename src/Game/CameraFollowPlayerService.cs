/*
 * Moves the level camera to follow the player each frame, keeping it inside camera areas looked up
 * from the player's position. InjectDependencies must be called first. Start then snaps the camera
 * to the player's current area, if there is one, measures the view-axis offset to the player, and
 * subscribes Update and gizmo drawing to the callback service; Stop removes both handlers. Each
 * frame, MoveCamera detects teleports and switches offset and facing when the area changes. It
 * then either snaps the camera or eases it toward a target that is centred on the area or clamped
 * against the camera's view frustum.
 */
using Fenralor.Utils;
using Fenralor.Utils.DebugDrawing;
using Fenralor.Utils.Flow;
using Swizzle;
using UnityEngine;

namespace Game
{
    public class CameraFollowPlayerService : IScopedService
    {
        /// <summary>
        /// One straight edge of a box between two corners; GetEdges builds twelve of these and
        /// EdgeIntersects tests them against frustum planes.
        /// </summary>
        private struct Edge
        {
            public Edge(Vector3 origin, Vector3 destination)
            {
                Origin = origin;
                Destination = destination;
            }

            public Vector3 Origin { get; private set; }
            public Vector3 Destination { get; private set; }
        }
        
        /// <summary>
        /// Squared distance, so a jump of 10 units or more by the followed point between frames
        /// counts as a teleport.
        /// </summary>
        private const float TELEPORT_DISTANCE_SQRD = 100f;
        /// <summary>
        /// Multiplied by Time.deltaTime to form the Lerp factor, so each frame closes about
        /// deltaTime of the remaining gap, for example about 1/60 of it at 60 frames per second.
        /// </summary>
        private const float POSITION_UPDATE_FACTOR = 1f;
        private const float MAX_MOVE_SPEED = 10f;
        /// <summary>
        /// Length given to the Timer created on walking into a centre-on-enter area; while that
        /// timer tests true, the camera aims at the area's centre instead of following with
        /// clamping.
        /// </summary>
        private const float CENTER_ON_ENTER_TIME = 3f;

        private ICameraService cameraService;
        private ICallbackService callbackService;
        private CameraAreaService cameraAreaService;
        private Player player;
        /// <summary>
        /// Vector from camera to followed point that MoveCamera subtracts from the player position;
        /// Start sets it and an area change may replace it.
        /// </summary>
        private Vector3 startOffset;

        /// <summary>
        /// Starts at the origin, so on the first frame a player 10 or more units from the origin
        /// counts as a teleport and the camera snaps.
        /// </summary>
        private Vector3 previousPlayerPosition = Vector3.zero;
        private CameraArea currentArea;
        private Timer centerOnEnterTimer = new Timer(0f);
        /// <summary>
        /// Facing the camera turns toward; set in Start and replaced when an area change adopts the
        /// area's framing.
        /// </summary>
        private Vector3 cameraForward;

        private Vector3 CameraOffset
        {
            get
            {
                return startOffset;
            }
        }

        /// <summary>
        /// Must run before Start, since Start and every frame use all four dependencies.
        /// </summary>
        public void InjectDependencies(ICameraService cameraService, ICallbackService callbackService, Player player, CameraAreaService boundsService)
        {
            this.cameraService = cameraService;
            this.callbackService = callbackService;
            this.player = player;
            this.cameraAreaService = boundsService;
        }

        public void Start()
        {
            callbackService.UpdateEvent += Update;
            callbackService.DrawGizmosEvent += OnDrawGizmos;
            
            // If the player starts inside an area, the camera first takes that area's pose so the
            // offset below is measured from it.
            currentArea = cameraAreaService.GetAreaForPosition(player.GraphicPosition);
            if (currentArea != null)
            {
                cameraService.Camera.transform.position = currentArea.CameraPosition;
                cameraService.Camera.transform.forward = currentArea.Forward;
            }

            Vector3 offsetToPlayer = player.GraphicPosition - cameraService.Camera.transform.position;
            Vector3 viewDirection = cameraService.Camera.transform.forward;

            // Only the part of the camera-to-player vector along the view direction is kept, so
            // sideways and vertical differences at start are dropped and the player ends up on the
            // view axis.
            startOffset = Vector3.Project(offsetToPlayer, viewDirection);
            cameraForward = viewDirection.normalized;
        }

        /// <summary>
        /// Removes the handlers added by Start, which ends the per-frame movement and gizmo
        /// drawing.
        /// </summary>
        public void Stop()
        {
            callbackService.UpdateEvent -= Update;
            callbackService.DrawGizmosEvent -= OnDrawGizmos;
        }

        private void Update()
        {
            MoveCamera();
        }

        private void MoveCamera()
        {
            // The followed point sits one unit above the graphic position.
            Vector3 playerPosition = player.GraphicPosition + Vector3.up;
            // Teleport is judged from the followed point's movement since last frame, before the
            // stored previous position is overwritten.
            bool teleport = Vector3.SqrMagnitude(playerPosition - previousPlayerPosition) >= TELEPORT_DISTANCE_SQRD;
            previousPlayerPosition = playerPosition;
            
            Transform cameraTransform = cameraService.Camera.transform;
            Vector3 oldPosition = cameraTransform.position;
            Vector3 newPosition = playerPosition - startOffset;
            
            // The area lookup uses the graphic position without the one-unit lift.
            CameraArea newArea = cameraAreaService.GetAreaForPosition(player.GraphicPosition);
            if (newArea != currentArea)
            {
                currentArea = newArea;

                if (newArea != null)
                {
                    // Walking into a centre-on-enter area, or arriving by teleport, adopts the
                    // area's framing: the offset becomes Focus minus CameraPosition, so player
                    // minus offset places the camera relative to the player as the area's camera
                    // sits relative to its focus point.
                    if (newArea.CenterOnEnter || teleport)
                    {
                        Vector3 areaOffset = newArea.CameraPosition - newArea.FocusPoint;

                        startOffset = -areaOffset;
                        cameraForward = newArea.Forward;

                        // A teleport snaps instead, so the centring timer is only started when
                        // walking in.
                        if (!teleport)
                        {
                            centerOnEnterTimer = new Timer(CENTER_ON_ENTER_TIME);
                        }
                    }
                }

                // A teleport into an area puts the camera exactly on the area's camera position
                // rather than at the offset from the player.
                if (teleport && newArea != null)
                {
                    newPosition = newArea.CameraPosition;
                }
            }

            Vector3 newTargetPosition = newPosition;
            // Without a teleport and inside an area, the target is the old position plus a move
            // that is either aimed at the area centre or clamped; outside any area the unclamped
            // offset position stays the target.
            if (!teleport)
            {
                Vector3 moveVector = (newPosition - oldPosition);
                
                if (newArea != null)
                {
                    if (centerOnEnterTimer)
                    {
                        Vector3 areaCenter = newArea.CameraBounds.center;
                        // The centre is taken at the followed point's height, so centring does not
                        // pull the camera up or down relative to the player.
                        areaCenter.y = playerPosition.y;
                        newTargetPosition = areaCenter - startOffset;
                        moveVector = newTargetPosition - cameraTransform.position;
                    }
                    else
                    {
                        moveVector = GetClampedMoveVector(newArea, moveVector);    
                    }

                    newTargetPosition = oldPosition + moveVector;
                }
            }

            // With a factor of 0 the Lerp returns newTargetPosition, so the target worked out
            // above is what the camera moves toward.
            newPosition = Vector3.Lerp(newTargetPosition, newPosition, 0f);

            // Teleports snap both position and facing in one frame; otherwise both are eased.
            if (teleport)
            {
                cameraTransform.position = newPosition;
                cameraTransform.forward = cameraForward;

            }
            else
            {
                cameraTransform.position = Vector3.Lerp(cameraTransform.position, newPosition, POSITION_UPDATE_FACTOR * Time.deltaTime);
                cameraTransform.forward = Vector3.Lerp(cameraTransform.forward, cameraForward, POSITION_UPDATE_FACTOR * Time.deltaTime);
            }
        }

        /// <summary>
        /// Splits the wanted move into signed amounts along the camera's right, world up and
        /// forward, zeroes any part that would pan further past the area's bounds, then rebuilds
        /// the vector from the parts that remain. Each dot of a normalized projection with its axis
        /// is +1 or -1 (0 for a zero projection); a move of (-3,0,0) with right (1,0,0) gives x = 3
        /// × -1 = -3.
        /// </summary>
        private Vector3 GetClampedMoveVector(CameraArea cameraArea, Vector3 moveVector)
        {
            Vector3 right = cameraService.Camera.transform.right.xoz();
            Vector3 up = Vector3.up;
            Vector3 forward = cameraService.Camera.transform.forward.xoz();
            
            Vector3 xMove = Vector3.Project(moveVector, right);
            Vector3 yMove = Vector3.Project(moveVector, up);
            Vector3 zMove = Vector3.Project(moveVector, forward);

            float xDotParallel = Vector3.Dot(xMove.normalized, right.normalized);
            float yDotParallel = Vector3.Dot(yMove.normalized, up.normalized);
            float zDotParallel = Vector3.Dot(zMove.normalized, forward.normalized);

            Vector3 currentMoveVector = new Vector3(xMove.magnitude * xDotParallel, yMove.magnitude * yDotParallel, zMove.magnitude * zDotParallel);
            
            Edge[] edges = GetEdges(cameraArea.CameraBounds);

            // Unity returns the planes in the order left, right, bottom, top, near, far, which the
            // indexes below rely on.
            Plane[] planes = GeometryUtility.CalculateFrustumPlanes(cameraService.Camera);

            Plane leftPlane = planes[0];
            Plane rightPlane = planes[1];
            Plane bottomPlane = planes[2];
            Plane topPlane = planes[3];

            // When no edge of the bounds crosses the left plane, only rightward movement (x ≥ 0)
            // is kept; the right plane likewise keeps only leftward movement.
            if (!EdgeIntersects(edges, leftPlane))
            {
                currentMoveVector.x = Mathf.Max(currentMoveVector.x, 0f);
            }
            
            if (!EdgeIntersects(edges, rightPlane))
            {
                currentMoveVector.x = Mathf.Min(currentMoveVector.x, 0f);
            }
            
            // Top and bottom planes limit both the up and forward parts: the top allows only zero
            // or negative values, the bottom only zero or positive.
            if (!EdgeIntersects(edges, topPlane))
            {
                currentMoveVector.y = Mathf.Min(currentMoveVector.y, 0f);
                currentMoveVector.z = Mathf.Min(currentMoveVector.z, 0f);
            }
            
            if (!EdgeIntersects(edges, bottomPlane))
            {
                currentMoveVector.y = Mathf.Max(currentMoveVector.y, 0f);
                currentMoveVector.z = Mathf.Max(currentMoveVector.z, 0f);
            }

            return currentMoveVector.x * right + currentMoveVector.y * up + currentMoveVector.z * forward;
        }

        /// <summary>
        /// True as soon as any edge has its two ends on opposite sides of the plane, meaning the
        /// box straddles it; false for a box wholly on one side.
        /// </summary>
        private bool EdgeIntersects(Edge[] edges, Plane plane)
        {
            foreach (Edge edge in edges)
            {
                if (!plane.SameSide(edge.Origin, edge.Destination))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Joins the eight corners from GetVertices into twelve edges: 0–3 in a loop, 4–7 in a
        /// loop, and four edges linking the two loops.
        /// </summary>
        private Edge[] GetEdges(Bounds bounds)
        {
            Vector3[] vertices = bounds.GetVertices();
            return new[]
            {
                new Edge(vertices[0], vertices[1]),
                new Edge(vertices[1], vertices[2]),
                new Edge(vertices[2], vertices[3]),
                new Edge(vertices[3], vertices[0]),
                new Edge(vertices[3], vertices[4]),
                new Edge(vertices[2], vertices[7]),
                new Edge(vertices[1], vertices[6]),
                new Edge(vertices[0], vertices[5]),
                new Edge(vertices[4], vertices[5]),
                new Edge(vertices[5], vertices[6]),
                new Edge(vertices[6], vertices[7]),
                new Edge(vertices[7], vertices[4])
            };
        }

        /// <summary>
        /// Draws the current area's player bounds in magenta; nothing is drawn outside any area.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (currentArea == null)
            {
                return;
            }

            Gizmos.color = Color.magenta;
            GizmosUtils.DrawBounds(currentArea.PlayerBounds);
        }
    }
}
