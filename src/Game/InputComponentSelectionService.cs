/*
 * Lets a controller's right stick choose among registered input components. While the stick is
 * pushed, a pointer object at the player shows the direction, and every component lying in that
 * direction from the player is selected. Start hooks the per-frame Update only in the controller
 * scheme. Any scheme change runs Stop and then Start, which also empties the registered list. When
 * the stick is released, selection falls back to the component at the player's own position.
 */
using System.Collections.Generic;
using Game;
using Fenralor.Utils;
using Fenralor.Utils.Flow;
using Fenralor.Utils.Services;
using Swizzle;
using UnityEngine;

namespace Game {
    public class InputComponentSelectionService : IScopedService {
        private readonly List<IInputComponent> inputComponentList;

        private readonly UnityCallbackService unityCallbackService;
        private readonly Player player;
        private readonly ICameraService cameraService;
        private readonly InputSchemeService inputSchemeService;
        private readonly ControllerInputMappingService controllerMappingService;

        private readonly GameObject pointerPrefab;

        private GameObject pointer;
        private int currentSelectionIndex;

        /// <summary>
        /// The dead zone is compared against squared length, so the stick has to move past 0.25 to
        /// count. A dot of 0.9 allows about 26 degrees either side.
        /// </summary>
        private const float deadZone = 0.0625f;
        private const float minSelectionDot = 0.9f;

        private ControllerInputMappingService.ControllerMapping currentMapping;
		
		private bool isPointing;

        public InputComponentSelectionService(UnityCallbackService unityCallbackService, Player player, ICameraService cameraService,
            InputSchemeService inputSchemeService, ControllerInputMappingService controllerMappingService) {
            inputComponentList = new List<IInputComponent>();
            this.unityCallbackService = unityCallbackService;
            this.player = player;
            this.cameraService = cameraService;
            this.inputSchemeService = inputSchemeService;
            this.controllerMappingService = controllerMappingService;

            // The prefab is loaded once here; the instance is created lazily in Start.
            pointerPrefab = Resources.Load("UI/Gizmo_Pointer") as GameObject;
        }

        public void RegisterInputComponent(IInputComponent inputComponent) {
            inputComponentList.Add(inputComponent);
        }

        public void UnregisterInputComponent(IInputComponent inputComponent) {
            inputComponentList.Remove(inputComponent);
        }

        /// <summary>
        /// Outside the controller scheme only the scheme listener is attached, so Update never
        /// runs.
        /// </summary>
        public void Start() {
            inputSchemeService.InputSchemeChangedEvent += OnInputSchemeChanged;

            if (inputSchemeService.CurrentInputScheme == InputSchemeService.InputScheme.Controller) {
                if (pointer == null) {
                    CreatePointer();
                }

                SetSelectionLinesActive(false);

                unityCallbackService.UpdateEvent += Update;
            }
        }

        public void Stop() {
            inputSchemeService.InputSchemeChangedEvent -= OnInputSchemeChanged;

            // Registrations are dropped here, so components have to register again after a scheme
            // change.
            inputComponentList.Clear();

            SetSelectionLinesActive(false);
            unityCallbackService.UpdateEvent -= Update;
        }

        public bool HasSelection() {
            for (var i = 0; i < inputComponentList.Count; i++) {
                if (inputComponentList[i].Selected) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tints every child renderer with the current chapter's colour. Renderer.material gives
        /// each renderer its own material instance.
        /// </summary>
        private void CreatePointer() {
            pointer = Object.Instantiate(pointerPrefab);

            var selectionColor = GlobalServiceLocator.Instance.Get<InteractionPrefabs>().GetColorForCurrentChapter();

            var renderers = pointer.GetComponentsInChildren<Renderer>();

            foreach (var renderer in renderers) {
                var material = renderer.material;
                material.SetColor("_Color", selectionColor);
            }
        }

        private void OnInputSchemeChanged(InputSchemeService.InputScheme newScheme) {
            Stop();
            Start();
        }

        private void Update() {
            currentMapping = controllerMappingService.GetCurrentMapping();

            var xAxis = Input.GetAxis(currentMapping.RightStickHorizontalAxis);
            var yAxis = Input.GetAxis(currentMapping.RightStickVerticalAxis);
			
			// if an axis if being held
			var input = new Vector2(xAxis, yAxis);
			
			if (input.sqrMagnitude > deadZone) {
				SetSelectionLinesActive (true);
				UpdateLines (input);
				isPointing = true;
			} else {
				SetSelectionLinesActive (false);

				// doing this way makes it so stick slightly above deadzone won't make player slip
				if (isPointing) {
					HandleSelection (input);
					isPointing = false;
				}

				return;
			}

			HandleSelection(input);
        }

        /// <summary>
        /// With stick input, each component whose direction from the player (through xoz) is within
        /// the 0.9 dot of the camera-rotated stick is selected and every other one is deselected,
        /// so several components can be selected at once. Without stick input, only a component
        /// within 0.1 units of the player's graphic position stays selected.
        /// </summary>
        private void HandleSelection(Vector2 axisDirection) {
            for (var i = 0; i < inputComponentList.Count; i++) {
                var inputComponent = inputComponentList[i];
                if (axisDirection.sqrMagnitude > deadZone) {
                    var direction = (inputComponent.Position.xoz() - player.GraphicPosition.xoz());

                    var inputDirection =
                        (cameraService.Camera.transform.rotation * (Vector3) axisDirection.normalized).xoz();

                    var dot = Vector3.Dot(inputDirection.normalized, direction.normalized);

                    if (dot > minSelectionDot) {
                        inputComponent.Select(true);
                        continue;
                    }

                    inputComponent.Select(false);
                    continue;
                }

                if ((inputComponent.Position.xoz() - player.GraphicPosition.xoz()).sqrMagnitude < 0.01f) {
                    inputComponent.Select(true);
                }
                else {
                    inputComponent.Select(false);
                }
            }
        }

        /// <summary>
        /// Places the pointer 0.05 above the player's graphic position, facing the camera-relative
        /// stick direction.
        /// </summary>
        private void UpdateLines(Vector3 axis) {
            var xozAxis = (cameraService.Camera.transform.rotation * axis.normalized).xoz().normalized;

            {
                var pointerPosition = Vector3.up * 0.05f;
                pointer.transform.position = player.GraphicPosition + pointerPosition;
                pointer.transform.forward = xozAxis;
            }
        }

        private void SetSelectionLinesActive(bool active) {
            if (pointer != null) {
                pointer.SetActive(active);
            }
        }
    }
}
