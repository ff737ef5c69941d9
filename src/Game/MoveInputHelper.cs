using Fenralor.Utils;
using Fenralor.Utils.InputHandling;
using Fenralor.Utils.Services;
using Swizzle;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game {
    /// <summary>
    /// Helper class for move inputs like walk, climb or swim.
    /// Detects a move link for either swipe or click directions.
    /// </summary>
    public class MoveInputHelper : IDisposable {
        /// <summary>
        /// Swipes at or below 50 screen pixels are taken as taps; the square is kept so it can be
        /// compared with sqrMagnitude without a square root.
        /// </summary>
        private const float                     SQR_MIN_SWIPE_LENGTH    = 50f * 50f;
        /// <summary>
        /// Compared against the stick vector's sqrMagnitude, so the stick must leave a radius of
        /// 0.5 before it counts as input.
        /// </summary>
        private const float                     AXIS_DEADZONE           = 0.25f;
        private readonly Node                   source;
        private readonly List<Link>             links;
        private readonly SwipeQueue             swipeQueue;
        private readonly ICoroutineService      coroutines;
        private readonly ICameraService         cameraService;
        private readonly Player                 player;
        private readonly InputSchemeService      inputSchemeService;
        private readonly ControllerInputMappingService controllerMappingService;
        private readonly InputComponentSelectionService inputComponentSelectionService;
        private ControllerInputMappingService.ControllerMapping currentMapping;
        
        public MoveInputHelper(Player player, List<Link> links) {
            // The source node is captured once here, so a helper describes links from the node the
            // player stood on when it was built.
            source          = player.CurrentNode;
            this.links      = links;
            this.player     = player;
            this.DetectedLink  = null;
            cameraService   = GlobalServiceLocator.Instance.Get<ICameraService>();
            coroutines      = GlobalServiceLocator.Instance.Get<ICoroutineService>();

            inputSchemeService = GlobalServiceLocator.Instance.Get<InputSchemeService>();
            controllerMappingService = GlobalServiceLocator.Instance.Get<ControllerInputMappingService>();
            inputComponentSelectionService = GlobalServiceLocator.Instance.Get<InputComponentSelectionService>();

            // Mouse and controller poll every frame in a coroutine; touch waits for the shared
            // swipe queue, and only that branch assigns swipeQueue.
            if (inputSchemeService.CurrentInputScheme == InputSchemeService.InputScheme.Mouse //  if mouse or controller input, re-route to waiting for a click
                || inputSchemeService.CurrentInputScheme == InputSchemeService.InputScheme.Controller) {
                coroutines.StartCoroutine(WaitForInput(inputSchemeService.CurrentInputScheme), this);
            } else {
                swipeQueue                  = GlobalServiceLocator.Instance.Get<SwipeQueue>();
                swipeQueue.OnSwipeDetected += OnSwipeDetected;
            }
        }

        public List<Link>   Links           { get { return links;           } }
        public Link         DetectedLink    { get; private set; }

        /// <summary><see cref="IDisposable"/> Interface implementation</summary>
        public void Dispose() {
            // Must branch on the path the constructor took, because swipeQueue is only
            // assigned on the touch path.
            if (swipeQueue == null) { //  mouse or controller input was polled in a coroutine
                coroutines.StopContext(this);
            } else {
                swipeQueue.OnSwipeDetected -= OnSwipeDetected;
            }
        }

        private IEnumerator WaitForInput(InputSchemeService.InputScheme inputScheme) { // detect an input link for mouse or controller
            Vector3 clickPosition = Vector3.zero;
            Vector2 axisDirection = Vector2.zero;
            currentMapping = controllerMappingService.GetCurrentMapping();
            float xAxis = Input.GetAxis(currentMapping.LeftStickHorizontalAxis);
            float yAxis = Input.GetAxis(currentMapping.LeftStickVerticalAxis);
            axisDirection = new Vector2(xAxis, yAxis);

            //Wait for stick to be idle
            if (axisDirection.sqrMagnitude > AXIS_DEADZONE) {
                yield return new WaitForSecondsRealtime(0.5f);
            }

            // Keeps polling while the player model is hidden, even once a link was detected.
            while (DetectedLink == null || player.Model.Hidden) { // always execute the first time, since the player hasn't moved yet
                bool        inputProvided   = false;
                bool        mousePressed    = false;

                // No move is read while an interaction button is selected, so controller input
                // goes to that button instead.
                while(inputComponentSelectionService.HasSelection()){
                    yield return null;
                }

                xAxis = Input.GetAxis(currentMapping.LeftStickHorizontalAxis);
                yAxis = Input.GetAxis(currentMapping.LeftStickVerticalAxis);
                axisDirection = new Vector2(xAxis, yAxis);
                inputProvided = axisDirection.sqrMagnitude > AXIS_DEADZONE;

                if (Input.GetMouseButtonUp(0)) {
                    inputProvided = mousePressed   = true; // check if mouse was pressed
                }

                if(inputProvided) { // mouse or controller input detected, calculate new link
                    Camera      cam         = cameraService.Camera;
                    Vector3     inputVector = Vector3.zero;

                    if (mousePressed) {
                        // Screen-space vector from the player's projected surface position to the
                        // cursor.
                        inputVector = Input.mousePosition - cam.WorldToScreenPoint(player.CurrentNode.SurfacePosition);
                    } else {
                        // Rotates the stick direction by the camera and flattens it, so "up" on
                        // the stick means away from the camera on the ground plane.
                        inputVector = (cam.transform.rotation * axisDirection.normalized).xoz();
                    }

                    for (int i = 0; i < links.Count; i++) {
                        Node    other           = links[i].Other(source);
                        Vector3 otherSurface    = other.SourceElement.PipTransform.position;
                        Vector3 sourceSurface   = source.SourceElement.PipTransform.position;
                        Vector3 inputDelta      = Vector3.zero;

                        if (!mousePressed) { //  if it is from controller input use the direct world space direction
                            otherSurface      = other.SurfacePosition.xoz(); // 'SourcesElement.PipTransform' is located at the bottom of a element: Therefore instead of  stick input use xoz() to stayed on the same height
                            sourceSurface     = source.SurfacePosition.xoz();
                            inputDelta        = otherSurface.xoz() - sourceSurface.xoz();
                        } else { // else use the screen space projection of links - godlike precise but might be too restrictive with controllers
                            if (other.SourceElement is MultiNodePuzzleElement || source.SourceElement is MultiNodePuzzleElement) {// calculate input correspondence to the projected position of the surfaces beneath the player and linked object
                                otherSurface = other.SurfacePosition.xoz(); // 'SourcesElement.PipTransform' is located at the bottom of a element: Therefore use xoz() to stick on the same height
                                sourceSurface = source.SurfacePosition.xoz();
                            }
                            inputDelta = cam.WorldToScreenPoint(otherSurface) - cam.WorldToScreenPoint(sourceSurface);
                        }

                        // A dot product above 0.75 accepts links within about 41 degrees of the
                        // input. Later links in the list overwrite earlier matches in the same
                        // frame.
                        bool    isValidDirection    = Vector3.Dot(inputVector.normalized, inputDelta.normalized) > 0.75f; // check if both directions are less than about 41 degrees apart

                        if (isValidDirection) {
                            DetectedLink = links[i];

                            // Stops this coroutine, ending polling once a link is chosen.
                            coroutines.StopContext(this);
                        }
                    }
                }

                yield return null;
            }
        }

        private void OnSwipeDetected(SwipeManager.SwipeHandle swipeHandle) {
            // Each swipe gets its own coroutine under this context, so Dispose can stop them
            // together.
            coroutines.StartCoroutine(HandleSwipe(swipeHandle), this);
        }

        private IEnumerator HandleSwipe(SwipeManager.SwipeHandle swipeHandle) {
            while (swipeHandle || player.Model.Hidden) { // wait until someone has handled the swipe so no other helpers touch it
                yield return null;
            }

            Camera cam      = cameraService.Camera;

            for (int i = 0; i < links.Count; i++) {
                Node    other   = links[i].Other(source);
                // Both ends are flattened before projecting, so height differences do not tilt the
                // swipe comparison.
                Vector3 delta   = cam.WorldToScreenPoint(other.SurfacePosition.xoz()) - cam.WorldToScreenPoint(source.SurfacePosition.xoz()); // use xoz(), to only use the left over 2D space on a single plane since we're in 3D

                // if the driection vector (instead of a tiny tap) is big or long enough: check for directional correspondence
                bool    isValidSwipeLength      = swipeHandle.GeneralDirection.sqrMagnitude > SQR_MIN_SWIPE_LENGTH;
                bool    isValidSwipeDirection   = Vector3.Dot(swipeHandle.GeneralDirection.normalized, delta.normalized) > 0.75f; // check if both directions are less than about 41 degrees apart

                if (isValidSwipeLength && isValidSwipeDirection) {
                    DetectedLink = links[i];

                    // Unsubscribes right after a match so later swipes are ignored, then releases
                    // the handle for other listeners.
                    swipeQueue.OnSwipeDetected -= OnSwipeDetected;
                    swipeQueue.SwipeHandled(swipeHandle);
                }
            }
        }
    }
}
