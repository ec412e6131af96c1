/*
 * Runs the in-game room editor. StartEditing clears the current dungeon room, aims the camera at a
 * movable target, wires the toolbar buttons and builds the monster grid once. After that, Update
 * does all the work each frame while the creating-room game state is current. It fires clicked
 * buttons, pans and zooms the camera, and decides whether the cursor is over the UI or the map. It
 * then snaps the cursor to the 2-unit block grid and applies the current mode. Carving, restoring
 * and object placement change the room's data, then call RefreshGameObjects to rebuild the room's
 * visuals.
 */
using System;
using System.Collections.Generic;
using Tallowmere2;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace Tallowmere2 {
	public class DungeonRoomEditor : TallowBehaviour {

		#region Variables
		[Header("Dungeon Room Editor")]
		public DungeonRoomEditorMode mode;
		/// <summary>
		/// Toolbar buttons that Update checks for clicks and that ReloadTextComponents refreshes.
		/// </summary>
		public List<Button> buttons = new List<Button>();
		/// <summary>
		/// Monster picker boxes. StartEditing creates them on its first run and gives each box at
		/// most one creature prefab.
		/// </summary>
		public List<GridBox> gridBoxes = new List<GridBox>();
		public DungeonRoomSkin skin;
		/// <summary>
		/// Grid-snapped cursor highlight. Its colour shows whether the current action is allowed at
		/// the cursor: green if it is, red if it is not.
		/// </summary>
		public SpriteRenderer squareGlow;
		public Color greenColor, orangeColor, redColor;

		/// <summary>
		/// The game camera follows this transform while editing, and Update moves it with the pan
		/// inputs.
		/// </summary>
		public Transform cameraTarget;

		public Canvas canvas;

		[Header("Sound Effect Profiles")]
		public SoundEffect soundEffect_placeWallTile;
		public SoundEffect soundEffect_removeWallTile;
		public SoundEffectProfile soundEffectProfile_placeWallTile;
		public SoundEffectProfile soundEffectProfile_removeWallTile;

		[Header("RectTransforms")]
		public RectTransform fullCornerPanelRectTransform;
		/// <summary>
		/// Screen areas treated as UI. While the mouse is over one of them, Update hides the glow
		/// and the previews and skips map editing.
		/// </summary>
		public RectTransform fullGridBoxRectTransform;


		// Categories
		[Header("Categories")]
		public Category mainCategory;
		public Category spawnObjectCategory;
		public Category roomSkinCategory;
		public Category saveRoomCategory;
		public Category existingFilenamesCategory;

		[Header("Corner Panel")]
		public Text cornerPanelTitle;
		public Text cornerPanelTitle_hiddenResizer;
		#endregion

		#region Selected Prefabs
		// Room.
		[Header("Dungeon Room")]
		public DungeonRoom room;
		public CustomString customRoomName;

		// Decals.
		[Header("Placing Wall Decals")]
		public DungeonRoomWall wallPrefabBeingMoved;

		// Creatures.
		[Header("Placing Creature")]
		public CreaturePrefab selectedCreaturePrefab;
		public Creature creatureBeingMoved;

		// Objects.
		[Header("Placing Dungeon Room Object")]
		public Transform dungeonRoomObjectContainer;
		/// <summary>
		/// The prefab cloned each time a placement is confirmed, so the next preview is ready at
		/// once.
		/// </summary>
		public DungeonRoomObject selectedDungeonRoomObjectPrefab;
		/// <summary>
		/// Live preview that follows the cursor in SpawnObject mode. After a confirmed click it
		/// stays in the room and a fresh clone replaces it as the preview.
		/// </summary>
		public DungeonRoomObject dungeonRoomObjectBeingMoved;
		/// <summary>
		/// Set only when the preview's current spawn vector passes
		/// DungeonRoomObjectCanSpawnOnVector. A click places the object only while this is true.
		/// </summary>
		public bool dungeonRoomObjectPlacementIsValid;
		#endregion

		#region Buttons
		[Header("Buttons")]
		public Button carveWallsButton;
		public Button restoreWallsButton;
		public Button spawnMonstersButton;
		public Button spawnObjectButton;
		public Button roomSkinButton;
		public Button loadButton;
		public Button saveButton;
		#endregion

		#region State
		// Monsters
		[Header("Monster GridBoxes")]
		public GridBox currentGridBox;
		public GridBox gridBoxPrefab;
		/// <summary>
		/// Number of grid boxes that StartEditing creates on its first run.
		/// </summary>
		public int gridBoxesToSpawn;

		public Tooltip tooltip;

        public GameObject monsterGridContainer;
		#endregion

		// Other
		[Header("Spawn Vector Tooltip")]
		public Tooltip spawnVectorTooltip;

		#region Set Mode
		public void SetRoomSkin (DungeonRoomSkin newRoomSkin) {
			skin = newRoomSkin;
		}

		public void SetModeCarveWalls () {
			mode = DungeonRoomEditorMode.CarveWalls;
			spawnVectorTooltip.SetTooltipText(
				"<size=18>" + GetString("DungeonRoomEditor_CarveWall") + "</size>" + 
				"\n<size=16><color=#ffffff>" + GetString("COMMON_LeftClick") + ": " + GetString("DungeonRoomEditor_CarveWall_Description") + "</color></size>"
			);
			// Switching tools clears any preview left over from the previous mode.
			DisablePrefabsBeingMoved();
		}

		public void SetModeRestoreWalls () {
			mode = DungeonRoomEditorMode.RestoreWalls;
			spawnVectorTooltip.SetTooltipText(
				"<size=18>" + GetString("DungeonRoomEditor_RestoreWall") + "</size>"  + 
				"\n<size=16><color=#ffffff>" + GetString("COMMON_LeftClick") + ": " + GetString("DungeonRoomEditor_RestoreWall_Description") + "</color></size>"
			);
			DisablePrefabsBeingMoved();
		}

		public void SetModeSpawnMonster (GridBox gridBox) {
            Debug.LogError("TODO: Fix this.");
		}
		#endregion

		#region Select Prefabs
		private void SelectAndInstantiateNewDungeonRoomObject (DungeonRoomObject newObjectPrefab) {
            dungeonRoomObjectPlacementIsValid = false;
            selectedDungeonRoomObjectPrefab = newObjectPrefab;
			// The preview is parented under the object container, so hiding the container also
			// hides the preview.
			dungeonRoomObjectBeingMoved = Instantiate(selectedDungeonRoomObjectPrefab, dungeonRoomObjectContainer);
			dungeonRoomObjectBeingMoved.SetActiveIfNeeded(); // so the editor visual shows
            dungeonRoomObjectBeingMoved.EnableEditorContainer();
		}
		#endregion

		#region Set Mode Object/Env
		public void SetModeSpawnObject (DungeonRoomObject newObjectPrefab) {
            DisablePrefabsBeingMoved();
            // The old preview is destroyed before a new one is cloned, so only one preview exists
            // at a time.
            if (dungeonRoomObjectBeingMoved) Destroy(dungeonRoomObjectBeingMoved.gameObject);
            SelectAndInstantiateNewDungeonRoomObject(newObjectPrefab);
            dungeonRoomObjectContainer.gameObject.SetActive(true);
            mode = DungeonRoomEditorMode.SpawnObject;
            spawnVectorTooltip.SetTooltipText(
				"<size=18>" + dungeonRoomObjectBeingMoved.Name + "</size>" + 
				"\nfoo"
			);
			// Closes the menu used to pick the object, so the map can take clicks again.
			canvasMenu.SlideDown(true);
		}
		#endregion

		#region Show Menus/Category
		/// <summary>
		/// Each Show method picks a menu category first and then slides the menu up for the system
		/// player under the main-menu game state.
		/// </summary>
		public void ShowSpawnObjectCategory () {
			canvasMenu.SetCategoryAndUpdateAppearance(spawnObjectCategory, false);
			canvasMenu.SlideUp(true, game.systemPlayer, db.gameState_usingMainMenu, true);
		}

		public void ShowRoomSkinCategory () {
			canvasMenu.SetCategoryAndUpdateAppearance(roomSkinCategory, false);
			canvasMenu.SlideUp(true, game.systemPlayer, db.gameState_usingMainMenu, true);
		}

		public void ShowSaveMenu () {
			canvasMenu.SetCategoryAndUpdateAppearance(saveRoomCategory, false);
			canvasMenu.SlideUp(true, game.systemPlayer, db.gameState_usingMainMenu, true);
		}
		#endregion

		#region Disable/Enable
		void DisablePrefabsBeingMoved () {
			// The wall preview is only hidden, not destroyed. Update reuses it and moves it into
			// place the next time a wall mode runs.
			if (wallPrefabBeingMoved) {
				wallPrefabBeingMoved.gameObject.SetActive(false);
			}

			if (creatureBeingMoved) {
                // The creature preview goes back to its pool. Clearing the reference makes later
                // checks see no creature.
                creatureBeingMoved.ReturnCreatureToPool(false);
                creatureBeingMoved = null;
			}

            if (dungeonRoomObjectBeingMoved) {
                // The object preview is taken out of the room's object list and the room is
                // rebuilt. The instance itself remains, hidden with its container, until
                // SetModeSpawnObject destroys it or Update moves it again.
                room.instantiatedDungeonRoomObjects.Remove(dungeonRoomObjectBeingMoved);
                dungeonRoomObjectPlacementIsValid = false;
                dungeonRoomObjectContainer.gameObject.SetActive(false);
                RefreshGameObjects();
			}

			spawnVectorTooltip.gameObject.SetActive(false);
		}

		void EnablePrefabBeingMoved () {
            Debug.LogError("TODO: Fix this.");
		}

		void HideSquareGlow () {
			// wallPrefabBeingMoved may not exist yet; it is created in Update for the wall modes.
			if (squareGlow.gameObject.activeSelf) {
				squareGlow.gameObject.SetActive(false);
				if (wallPrefabBeingMoved) {
					wallPrefabBeingMoved.gameObject.SetActive(false);
				}
			}
        }

		void ShowSquareGlow () {
			squareGlow.SetActiveIfNeeded();
        }
		#endregion

        #region Load/Save
        public void InitButtons () {
			// Each button gets an action object, which Update runs when that button is clicked.
			carveWallsButton.action = new Action_DungeonRoomEditor_SetModeCarveWalls();
			restoreWallsButton.action = new Action_DungeonRoomEditor_SetModeRestoreWalls();
			spawnMonstersButton.action = new Action_DungeonRoomEditor_ToggleMonsterGridBox(); 
			spawnObjectButton.action = new Action_DungeonRoomEditor_ShowSpawnObjectCategory();
			roomSkinButton.action = new Action_DungeonRoomEditor_ShowRoomSkinCategory();
			saveButton.action = new Action_DungeonRoomEditor_ShowSaveMenu();
			loadButton.action = new Action_DungeonRoomEditor_RetrieveDungeonRoomFilenames_Phase1();

			ReloadTextComponents();
		}

		public void ReloadTextComponents () {
			cornerPanelTitle.text = GetString("DungeonRoomEditor_DungeonEditor");
			// Keeps the hidden copy of the title identical to the visible title.
			cornerPanelTitle_hiddenResizer.text = cornerPanelTitle.text;
			foreach (Button b in buttons) {
				b.ReloadText();
			}
		} // end method: reloadTextComponents

        public void ToggleMonsterGridBox() {
            if (monsterGridContainer.activeSelf) {
                monsterGridContainer.SetActive(false);
            }
            else {
                monsterGridContainer.SetActive(true);
            }
        }

        public void StartEditing() {
			// The editor state is pushed and room AI is switched off before this component is
			// enabled for per-frame updates.
			game.OnDungeonEditorStarted();
			game.AddGameStateToStack(db.gameState_dungeonRoomEditor_creatingRoom);
			game.dungeonRoom.allowAI = false;
			InitButtons();
			this.enabled = true;
            SetModeCarveWalls();

			room = game.dungeonRoom;
			bool boolsAreEditor = true;
			room.EmptyDungeonRoom(boolsAreEditor); // So Dungeon Room is blank.

			game.gameCamera.SetTarget(cameraTarget, null);
			// The target is reset to the origin and the camera jumps straight to it instead of
			// easing there.
			cameraTarget.position = Vector3.zero;
			game.gameCamera.WarpToTarget ();

			SetGlowColorGreen();

			// Grid boxes are built only on the first call. Later editing sessions reuse the same
			// boxes.
			if (gridBoxes.Count == 0) {
				for (int i = 0; i < gridBoxesToSpawn; i++) {
					// Clones share the template's parent. The template itself is hidden
					// afterwards, so only the clones stay visible.
					GridBox newGridBox = Instantiate(gridBoxPrefab, gridBoxPrefab.transform.parent);
					newGridBox.transform.localScale = Vector3.one;
					newGridBox.gameObject.name = "GridBox";
					newGridBox.Reset();
					gridBoxes.Add(newGridBox);
				}
				gridBoxPrefab.gameObject.SetActive(false);

				// Assign CreaturePrefab
				foreach (CreaturePrefab creaturePrefab in db.creaturePrefabs) {
					foreach (GridBox gridBox in gridBoxes) {
						if (!gridBox.creaturePrefab) {
							gridBox.creaturePrefab = creaturePrefab;
							gridBox.icon.sprite = gridBox.creaturePrefab.dungeonEditorIcon;
							gridBox.icon.enabled = true;
							break;
						}

					}
				}
			}

			ReloadTextComponents();
			// The monster grid starts hidden, and the toggle button shows it.
			monsterGridContainer.SetActive(false);
			this.gameObject.SetActive(true);
			canvas.gameObject.SetActive(true);
		}

		public void LoadDungeonRoomStruct (DungeonRoomStruct dungeonRoomStruct) {
            Debug.LogError("TODO: Load something else here.");
		}
		#endregion

		#region Update
		public void Update () {
			// All editor input is ignored unless the creating-room state is the current game
			// state.
			if (game.GameState == db.gameState_dungeonRoomEditor_creatingRoom) {
				// Check buttons.
				foreach (Button b in buttons) {
					if (b.MouseIsOverButton && Input.GetMouseButtonDown(0)) {
						b.ResetToDefaultAppearance();
						b.action.ExecuteAction();
					}
				}

				// Move camera.
				Vector3 dungeonRoomEditorVector = cameraTarget.position;
				// Pan step in world units for each repeat tick of a held direction. That equals
				// one block at the 2-unit block size used by GetSnappedPosition.
				float cameraMoveSpeed = 4;
				// Move camera.
				Player systemPlayer = game.systemPlayer;

				// The checks are separate ifs, so opposite keys cancel each other and diagonal
				// moves combine.
				if (systemPlayer.dungeonRoomEditor_moveUp.isHeld_repeatTickThisFrame) { 
					dungeonRoomEditorVector.y += cameraMoveSpeed;
				} if (systemPlayer.dungeonRoomEditor_moveDown.isHeld_repeatTickThisFrame) { 
					dungeonRoomEditorVector.y -= cameraMoveSpeed;
				} if (systemPlayer.dungeonRoomEditor_moveLeft.isHeld_repeatTickThisFrame) { 
					dungeonRoomEditorVector.x -= cameraMoveSpeed;
				} if (systemPlayer.dungeonRoomEditor_moveRight.isHeld_repeatTickThisFrame) { 
					dungeonRoomEditorVector.x += cameraMoveSpeed;
				} if (cameraTarget.position != dungeonRoomEditorVector) {
					cameraTarget.position = dungeonRoomEditorVector;
				}

				// Zoom camera
				float cameraSize = game.MainUnityCamera.orthographicSize;
				// The largest size is 1.5 times the platform default, and the default itself is
				// the smallest. With a default of 10, the size can range from 10 to 15 in steps of
				// one.
				float cameraMaxSize = platform.defaultCameraSizeProfile.defaultSize * 1.5f;
				if (systemPlayer.dungeonRoomEditor_zoomIn.isHeld_repeatTickThisFrame || Input.GetAxis("Mouse ScrollWheel") > 0f) {
					cameraSize--;
				} if (systemPlayer.dungeonRoomEditor_zoomOut.isHeld_repeatTickThisFrame || Input.GetAxis("Mouse ScrollWheel") < 0f) {
					cameraSize++;
				} if (cameraSize >= platform.defaultCameraSizeProfile.defaultSize && cameraSize <= cameraMaxSize) { 
					if (game.MainUnityCamera.orthographicSize != cameraSize) {
						game.MainUnityCamera.orthographicSize = cameraSize;
					}
				}

				// Editor Mode Inputs
				bool mouseIsOnMap = true;
				bool monsterGridBoxClicked = false;

				// Check if MouseIsOver_BlockEditingUIElements
				if (Game.MouseIsOverRectTransform(fullCornerPanelRectTransform)) {
					HideSquareGlow();
					DisablePrefabsBeingMoved();
					mouseIsOnMap = false;

				} else if (monsterGridContainer.activeSelf && Game.MouseIsOverRectTransform(fullGridBoxRectTransform)) {
					HideSquareGlow();
					DisablePrefabsBeingMoved();
					mouseIsOnMap = false;

					foreach (GridBox gridBox in gridBoxes) {
						if (gridBox.creaturePrefab && Game.MouseIsOverRectTransform(gridBox.fullRectTransform)) {
							if (Input.GetMouseButtonDown(0)) {
								currentGridBox = gridBox;
								monsterGridBoxClicked = true;
								SetModeSpawnMonster(gridBox);
								// A box click still counts as on the map so the chosen mode
								// applies this frame. monsterGridBoxClicked stops the same click
								// from also spawning a creature.
								mouseIsOnMap = true;
								break;
							} else {
								gridBox.ShowGreenBorder();
							}
						}
					}
				}

				if (mouseIsOnMap) {
					EnablePrefabBeingMoved();
					ShowSquareGlow();

					// Rounds the cursor's world position to the nearest multiple of 2 on each
					// axis.
					Vector2 snappedWorldV2 = (Vector2) game.MainUnityCamera.ScreenToWorldPoint(Input.mousePosition);
					snappedWorldV2.x = GetSnappedPosition(snappedWorldV2.x);
					snappedWorldV2.y = GetSnappedPosition(snappedWorldV2.y);

					squareGlow.transform.position = snappedWorldV2;

					// Halving turns snapped world coordinates into the block-grid vectors used as
					// dictionary keys. For example, world (6, -4) becomes spawn vector (3, -2).
					Vector2 spawnVector = new Vector2(snappedWorldV2.x/2f, snappedWorldV2.y/2f);

					// Places the tooltip 1 unit left of and 1.3 units below the snapped cursor
					// position.
					Vector2 spawnVectorTooltipVector = spawnVector * 2;
					spawnVectorTooltipVector.y -= 1.3f;
					spawnVectorTooltipVector.x -= 1f;
					spawnVectorTooltip.MoveToWorldPoint(spawnVectorTooltipVector);

					// DeleteMonsters mode takes no map action in this branch.
					if (mode == DungeonRoomEditorMode.DeleteMonsters) {
					} else {
						switch (mode) {
							case DungeonRoomEditorMode.CarveWalls:
								SetGlowColorGreen();
								if (!wallPrefabBeingMoved) {
									wallPrefabBeingMoved = Instantiate(skin.wallPrefab);
									wallPrefabBeingMoved.transform.parent = transform;
								}
								wallPrefabBeingMoved.transform.position = snappedWorldV2;

								// A tile that holds a starting creature, or is already carved,
								// cannot be carved. GetMouseButton is true on every frame the
								// button is held, so dragging carves each valid tile the cursor
								// passes over.
								if (room.dictionary_spawnVectors_startingCreatures.ContainsKey(spawnVector)) {
									SetGlowColorRed();
								} else if (room.CurrentDungeonRoomStruct.wallVectors.ContainsKey(spawnVector)) {
									SetGlowColorRed();
								} else {
									if (Input.GetMouseButton(0)) {
										// Stores the vector as both the key and the value.
										room.CurrentDungeonRoomStruct.wallVectors.Add(spawnVector, spawnVector);
										soundEffectProfile_placeWallTile.PlaySoundEffect();
										// The room visuals are rebuilt after every single carved
										// tile.
										RefreshGameObjects();
									}
								}
								break;

							case DungeonRoomEditorMode.RestoreWalls:
								SetGlowColorGreen();
								if (!wallPrefabBeingMoved) {
									wallPrefabBeingMoved = Instantiate(skin.wallPrefab);
									wallPrefabBeingMoved.transform.parent = transform;
								}
								wallPrefabBeingMoved.transform.position = snappedWorldV2;

								// Restoring needs a carved tile with no starting creature on it.
								// Holding the button removes each such tile the cursor crosses.
								if (room.dictionary_spawnVectors_startingCreatures.ContainsKey(spawnVector)) {
									SetGlowColorRed();
								} else if (!room.CurrentDungeonRoomStruct.wallVectors.ContainsKey(spawnVector)) {
									SetGlowColorRed();
								} else if (room.CurrentDungeonRoomStruct.wallVectors.ContainsKey(spawnVector)) {
									SetGlowColorGreen();
									if (Input.GetMouseButton(0)) {
										room.CurrentDungeonRoomStruct.wallVectors.Remove(spawnVector);
										soundEffectProfile_removeWallTile.PlaySoundEffect();
										RefreshGameObjects();
										SetGlowColorGreen();
									}
								}
								break;


							case DungeonRoomEditorMode.SpawnMonsters:
								var sb = new System.Text.StringBuilder();
								sb.Add(currentGridBox.creaturePrefab.languageString_name.LocalisedString
									+ "\n<size=16><color=#ffffff>" + GetString("COMMON_LeftClick") + ": " + GetString("DungeonRoomEditor_SpawnMonsterNatural") + ".</color></size>"
								);
								if (creatureBeingMoved.Prefab.canSpawnOnGround) {
									sb.Add(
								 		"\n<size=16><color=#ffffff>" + GetString("DungeonRoomEditor_Sentence_MustBePlacedOnGround") + "</color></size>"
									);
								}
								spawnVectorTooltip.SetTooltipText(sb.ToString());
								
								// The creature preview is drawn one world unit below the snapped
								// cursor.
								Vector2 shiftDown = snappedWorldV2;
								shiftDown.y--;
								creatureBeingMoved.body.transform.position = shiftDown;


								// Unlike carving, spawning uses GetMouseButtonDown, so one click
								// places at most one creature.
								if (CreatureCanSpawnOnVector(creatureBeingMoved, spawnVector)) {
									SetGlowColorGreen();
									// If we are spawning new creatures
									if (!monsterGridBoxClicked) {
										if (Input.GetMouseButtonDown(0)) {
											CreateStartingCreatureFromPrefab(
												currentGridBox.creaturePrefab,
												spawnVector
											);
										}
									}
								} else {
									SetGlowColorRed();
								}
								break;


							case DungeonRoomEditorMode.SpawnObject:
								if (dungeonRoomObjectBeingMoved) {
									// Validation and re-registration run only when the snapped
									// cell changes, not on every frame.
									if (dungeonRoomObjectBeingMoved.spawnVector != spawnVector) {
										// The preview is taken out of the room list and the room
										// is rebuilt before the new cell is checked. If the cell
										// is valid, the preview is added back and the room is
										// rebuilt again.
										room.instantiatedDungeonRoomObjects.Remove(dungeonRoomObjectBeingMoved);
										dungeonRoomObjectBeingMoved.spawnVector = spawnVector;
										RefreshGameObjects();
										if (DungeonRoomObjectCanSpawnOnVector(dungeonRoomObjectBeingMoved, spawnVector)) {
											dungeonRoomObjectPlacementIsValid = true;
											room.instantiatedDungeonRoomObjects.Add(dungeonRoomObjectBeingMoved);
											SetGlowColorGreen();
											dungeonRoomObjectBeingMoved.transform.position = snappedWorldV2;
											dungeonRoomObjectContainer.gameObject.SetActive(true);
											RefreshGameObjects();

										} else {
											dungeonRoomObjectPlacementIsValid = false;
											SetGlowColorRed();
											// Hiding the container also hides the preview while
											// its cell is invalid.
											dungeonRoomObjectContainer.gameObject.SetActive(false);
										}
									}


									// A placement needs a fresh click, a valid cell and no object
									// already recorded at that vector.
									if (!monsterGridBoxClicked) {
										if (
											Input.GetMouseButtonDown(0) && 
											dungeonRoomObjectPlacementIsValid &&
											!room.dictionary_spawnVectors_dungeonRoomObjects.ContainsKey(spawnVector)
										) {
											Debug.Log("Clicking!!");
											// Commits the preview. It is recorded under its spawn
											// vector and moved under the room, so hiding the
											// container no longer affects it. It stays in
											// instantiatedDungeonRoomObjects from when it was
											// validated, and a new preview of the same prefab is
											// cloned next.
											room.dictionary_spawnVectors_dungeonRoomObjects.Add(spawnVector, dungeonRoomObjectBeingMoved);
											dungeonRoomObjectBeingMoved.transform.parent = room.transform;

											SelectAndInstantiateNewDungeonRoomObject(selectedDungeonRoomObjectPrefab);
										}
									}
								}
								break;
						}
					}
				}
			}
		}
		#endregion

		#region Spawn Methods
		void CreateStartingCreatureFromPrefab (CreaturePrefab creaturePrefab, Vector2 spawnVector) {
            Debug.LogError("TODO: Fix this.");
		}
		#endregion

		/// <summary>
		/// Allows a spawn only on a tile present in wallVectors (a carved tile) with no starting
		/// creature already on it. Creatures flagged canSpawnOnGround also need a block directly
		/// below; for example, spawn vector (3, 2) needs a block at (3, 1).
		/// </summary>
		bool CreatureCanSpawnOnVector (Creature creature, Vector2 spawnVector) {
			if (!room.CurrentDungeonRoomStruct.wallVectors.ContainsKey(spawnVector)) {
				// Can't spawn on an existing wall (well, it's not impossible...)
				return false;
			} else if (room.dictionary_spawnVectors_startingCreatures.ContainsKey(spawnVector)) {
				// Can't overlap spawnVectors.
				return false;
			} else if (creature.Prefab.canSpawnOnGround && !room.blockVectors.ContainsKey(spawnVector.Plus(0, -1))) {
                return false;
			}

			return true;
		}

		/// <summary>
		/// Uses the same carved-tile rule as creatures. Objects that must be grounded also need a
		/// block at y-1, and objects that need a block on their east side also need one at x+1. For
		/// example, an object at (4, 5) checks (4, 4) and (5, 5).
		/// </summary>
		bool DungeonRoomObjectCanSpawnOnVector (DungeonRoomObject dungeonRoomObject, Vector2 spawnVector) {
			if (!room.CurrentDungeonRoomStruct.wallVectors.ContainsKey(spawnVector)) {
				// Can't spawn on an existing wall (well, it's not impossible...)
				return false;
			} if (dungeonRoomObject.MustBeGrounded && !room.blockVectors.ContainsKey(spawnVector.Plus(0, -1))) {
                return false;
			} if (dungeonRoomObject.MustHaveBlockOnEastSide && !room.blockVectors.ContainsKey(spawnVector.Plus(1, 0))) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// The colour is assigned only when it differs, because Update calls these methods every
		/// frame.
		/// </summary>
		void SetGlowColorGreen () {
			if (squareGlow.color != greenColor) {
				squareGlow.color = greenColor;
			}
		}

		void SetGlowColorOrange () {
			if (squareGlow.color != orangeColor) {
				squareGlow.color = orangeColor;
			}
		}

		void SetGlowColorRed () {
			if (squareGlow.color != redColor) {
				squareGlow.color = redColor;
			}
		}

		/// <summary>
		/// Called after each change to wallVectors or the object list, so the visible room matches
		/// the edited data.
		/// </summary>
		void RefreshGameObjects () {
			room.CreateBlockVectorsAndBlocks();
			room.CreateWallDecals();
			room.CreateWallFades();
			room.CreateOuterBlockFades();
			room.CreateSkirtings();
		}
		
        /// <summary>
        /// Rounds to the nearest multiple of the 2-unit block size, with halves going away from
        /// zero. For example, 3.0 becomes 4, -3.0 becomes -4 and 2.9 becomes 2.
        /// </summary>
        float GetSnappedPosition (float worldPoint) {
			float blockScale = 2;
			return (float) (System.Math.Round((worldPoint/blockScale), System.MidpointRounding.AwayFromZero) * blockScale);
		}
	} // end class
} // end namespace
