/*
 * Shows the expedition map through a render-texture camera and handles travelling between rooms.
 * Init attaches the map camera, ResizeAndCenterMapContainer clamps and centres it, and Update lets
 * the gamepad right stick pan it. SelectGo starts the avatar moving and, one real-time second
 * later, a coroutine makes the room current, spends one supply and tells the expedition panel of
 * the arrival. The movingTo flag, cleared by UpdatePanel, blocks panning and new selections during
 * the move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class ExpeditionDestinationGroupPanel : MonoBehaviour
    {
        [Header("Map")]
        [SerializeField] private ExpeditionPanel expeditionPanel;
        public RenderTextureImage renderTextureImage;
        private bool movingTo;

        GlobalHub GHub => GlobalHub.Instance;
        LevelHub Hub => LevelHub.Instance;

        ExpeditionMapData MapData => this.expeditionPanel.map != null ? this.expeditionPanel.map.data : null;

        public void Init()
        {
            this.renderTextureImage.renderTextureCamera = Hub.uiLogic.expeditionMapRenderCamera;
        }

        private void Update()
        {
            // Panning speed scales with the camera's orthographic size: full stick deflection
            // moves two sizes per real second, so zoomed-out views pan faster in world units.
            if (!movingTo && GHub.IsGamepad)
            {
                Vector2 gamepadControl = GHub.inputLogic.GetGamepadState().GetRightJoystickValue();
                if (gamepadControl.magnitude > 0)
                {
                    var cam = this.renderTextureImage.renderTextureCamera;
                    cam.MoveTo(cam.transform.position + 2 * cam.cam.orthographicSize * Time.unscaledDeltaTime * (Vector3)gamepadControl);
                }
            }
        }

        public void UpdatePanel()
        {
            if (this.MapData != null)
            {
                this.expeditionPanel.map.UpdatePanel();
                this.movingTo = false;
            }
        }

        public void ResizeAndCenterMapContainer()
        {
            ExpeditionMap map = this.expeditionPanel.map;
            if (map != null)
            {
                // The camera bounds come from the map's min and max marker objects.
                this.renderTextureImage.renderTextureCamera.leftBound = map.minBounds.transform.GetPosXY().x;
                this.renderTextureImage.renderTextureCamera.bottomBound = map.minBounds.transform.GetPosXY().y;
                this.renderTextureImage.renderTextureCamera.rightBound = map.maxBounds.transform.GetPosXY().x;
                this.renderTextureImage.renderTextureCamera.topBound = map.maxBounds.transform.GetPosXY().y;

                if (map.data.currentRoom != null)
                {
                    // The current room is placed left of centre, half an orthographic size from
                    // the middle. The first selectable room then takes gamepad focus.
                    var mapCenterPosition = new Vector2(map.data.currentRoom.transform.position.x + this.renderTextureImage.renderTextureCamera.cam.orthographicSize / 2, map.data.currentRoom.transform.position.y);
                    this.renderTextureImage.renderTextureCamera.MoveTo(mapCenterPosition);

                    var firstRoom = map.data.GetFirstSelectableRoom();
                    if (firstRoom != null && firstRoom.inputListener != null)
                    {
                        firstRoom.inputListener.SetGamepadImmediate();
                    }
                }
                else
                {
                    this.renderTextureImage.renderTextureCamera.MoveTo(map.transform.GetLocalPosXY());
                }
            }

        }

        #region deep
        private bool CanSelectGo(ExpeditionRoom room)
        {
            // Travel needs an existing map, no move in progress, a room connected to the current
            // one and at least one supply.
            return this.MapData != null && !this.movingTo && room != null && room.IsConnectedToCurrentRoom() && !(this.MapData.resources.GetQuantity(Hub.resourceSpecs.supply) < 1);
        }

        public void SelectGo(ExpeditionRoom room)
        {
            if (!this.CanSelectGo(room))
                return;

            ExpeditionMapData mapData = this.expeditionPanel.map != null ? this.expeditionPanel.map.data : null;

            if (mapData != null)
            {
                this.Hub.audioLogic.PlaySoundOnUI(this.Hub.configAudio.expedition_chooseDestination);
                this.movingTo = true;
                mapData.currentRoom.MoveAvatar(room);
                // Stopping the coroutines first leaves at most one pending arrival.
                this.StopAllCoroutines();
                StartCoroutine("SelectGoCoroutine", room);
            }
        }

        IEnumerator SelectGoCoroutine(ExpeditionRoom room)
        {
            // The one-second wait uses real time so arrival does not depend on the time scale.
            // Supply is checked when the room is chosen, but only spent here.
            yield return new WaitForSecondsRealtime(1f);
            if (this.MapData != null)
            {
                this.MapData.currentRoom = room;
                this.MapData.resources.Get(Hub.resourceSpecs.supply).Quantity -= 1;
                this.expeditionPanel.ArriveAtRoom();
                this.expeditionPanel.UpdatePanel();
            }
        }
        #endregion deep
    }
}
