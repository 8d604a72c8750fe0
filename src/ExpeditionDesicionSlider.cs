/*
 * Runs the timing slider for decision rooms. Init lays out one to several winning windows across a
 * track and starts a marker at a random end. Update moves the marker each frame in unscaled time,
 * either bouncing or wrapping. GetResult reports whether the marker sits inside an active window
 * when the yes option is pressed. Positions are fractions of the container width, from 0 to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class ExpeditionDesicionSlider : MonoBehaviour, IBaseInputEventFiller
    {
        [SerializeField] private ExpeditionDecisionGroupPanel decisionGroupPanel;
        [SerializeField] private RectTransform containerRect;
        [SerializeField] private Image maskImage;
        [SerializeField] private List<ExpeditionDesicionSliderCorrect> correctRects;
        [SerializeField] private RectTransform movingRect;
        [SerializeField] private Sprite squareMask;
        [SerializeField] private Sprite zigzagMask;

        /// <summary>
        /// Linear position from 0 to 1; GetSmoothPos turns it into the displayed and scored
        /// position.
        /// </summary>
        private float currentPos;
        private bool goingRight;

        private ExpeditionRoomSpec roomSpec;

        LevelHub Hub => LevelHub.Instance;

        public void Init(ExpeditionRoomSpec roomSpec)
        {
            this.roomSpec = roomSpec;

            // The windows and the gaps between them share 80% of the track, and 10% stays empty at
            // each end. Example with 2 sections, 3 rects and a slider factor of 1: the window
            // width is picked between 0.233 and 0.333 and clamped to 0.1 to 0.3. A pick of 0.25
            // gives width 0.2, two windows use 0.4, and each of the 3 gaps is 0.133. The windows
            // then span 0.233 to 0.433 and 0.567 to 0.767.
            float initiaPotenSpaceAvailable = 0.8f;
            float halfAvailableSpaceAlloc = (1f - initiaPotenSpaceAvailable) / 2;

            // numPipes is kept between 1 and the number of window objects, so the layout math
            // never divides by zero. A larger difficulty slider factor shrinks the windows.
            int numPipes = Mathf.Clamp(roomSpec.values.sliderSections, 1, this.correctRects.Count);
            float maxS = (0.7f / (numPipes + 1)) / this.Hub.configLevel.difficultyParams.expedition_sliderFactor.Get();
            float minS = (1f / (numPipes + 1)) / this.Hub.configLevel.difficultyParams.expedition_sliderFactor.Get();

            float totalPipesSpace = Mathf.Clamp(Random.Range(maxS, minS), 0.1f, 0.3f) * initiaPotenSpaceAvailable;
            float totalPipesSpaceAvailable = numPipes * totalPipesSpace;
            float totalRemainingSpaceAvailable = initiaPotenSpaceAvailable - totalPipesSpaceAvailable;
            float singleTransitionSpace = totalRemainingSpaceAvailable / (numPipes + 1);
            float currentSpacing = halfAvailableSpaceAlloc;

            for (int i = 0; i < this.correctRects.Count; i++)
            {
                ExpeditionDesicionSliderCorrect correctRect = this.correctRects[i];

                // The first sliderSections rects become windows, each placed after one gap; the
                // rest are hidden and marked inactive so GetResult skips them.
                if (i < roomSpec.values.sliderSections)
                {
                    correctRect.gameObject.SetActive(true);
                    correctRect.winStart = currentSpacing = currentSpacing + singleTransitionSpace;
                    correctRect.winEnd = currentSpacing = currentSpacing + totalPipesSpace;
                    correctRect.active = true;
                    correctRect.rectTransform.sizeDelta = new Vector2(this.containerRect.sizeDelta.x * totalPipesSpace, correctRect.rectTransform.sizeDelta.y);
                    correctRect.rectTransform.anchoredPosition = new Vector2(correctRect.winStart * this.containerRect.sizeDelta.x, correctRect.rectTransform.anchoredPosition.y);
                }
                else
                {
                    correctRect.gameObject.SetActive(false);
                    correctRect.active = false;
                }

            }

            // The starting end and direction are random, so the marker starts at 0 moving right or
            // at 1 moving left.
            if (Random.value > 0.5f)
            {
                this.currentPos = 0;
                this.goingRight = true;
            }
            else
            {
                this.currentPos = 1;
                this.goingRight = false;
            }

            this.maskImage.sprite = roomSpec.values.sliderShape == ExpeditionDesicionSliderShape.line ? this.squareMask : this.zigzagMask;
            this.UpdatePosition();
        }

        private void Update()
        {
            if (this.goingRight)
            {
                // Unscaled time keeps the marker moving when the game's time scale is changed or
                // zero.
                this.currentPos += Time.unscaledDeltaTime * this.roomSpec.values.SliderSpeed;
                if (this.currentPos > 1)
                {
                    // sideToSide reverses at the edge; any other movement mode wraps around to the
                    // opposite end.
                    if (this.roomSpec.values.sliderMovement == ExpeditionDesicionSliderMovement.sideToSide)
                    {
                        this.currentPos = 1;
                        this.goingRight = false;
                    }
                    else
                    {
                        this.currentPos = 0;
                    }

                }
            }
            else
            {
                this.currentPos -= Time.unscaledDeltaTime * this.roomSpec.values.SliderSpeed;
                if (this.currentPos < 0)
                {
                    if (this.roomSpec.values.sliderMovement == ExpeditionDesicionSliderMovement.sideToSide)
                    {
                        this.currentPos = 0;
                        this.goingRight = true;
                    }
                    else
                    {
                        this.currentPos = 1;
                    }
                }
            }

            this.UpdatePosition();
        }

        private float GetSmoothPos()
        {
            if (this.roomSpec.values.sliderMovement == ExpeditionDesicionSliderMovement.sideToSide)
            {
                // SmoothStep slows the marker near both ends when it bounces. GetResult uses the
                // same smoothed value, so the score matches what is drawn.
                return Mathf.SmoothStep(0, 1, this.currentPos);
            }
            else
            {
                return this.currentPos;
            }
            
        }

        private void UpdatePosition()
        {
            this.movingRect.anchoredPosition = new Vector2(this.containerRect.sizeDelta.x * this.GetSmoothPos(), this.movingRect.anchoredPosition.y);
        }

        /// <summary>
        /// The windows are checked inclusively at both edges; any active window containing the
        /// smoothed position counts as a win.
        /// </summary>
        public bool GetResult()
        {
            for (int i = 0; i < this.correctRects.Count; i++)
            {
                if (this.correctRects[i].active && this.correctRects[i].winStart <= this.GetSmoothPos() && this.GetSmoothPos() <= this.correctRects[i].winEnd)
                {
                    return true;
                }
            }
            return false;
        }

        #region IBaseInputEventFiller implementation
        public void OnFillerEnter(BasePointerState pointerState) { }
        public void OnFillerExit(BasePointerState pointerState) { }

        /// <summary>
        /// Pressing the slider counts as choosing yes option 0, which reads GetResult through
        /// MakeDecision.
        /// </summary>
        public void OnFillerDown(BasePointerState pointerState)
        {
            this.decisionGroupPanel.SelectOptionYes(0);
        }

        public void OnFillerUp(BasePointerState pointerState) { }

        public void OnFillerPress(BasePointerState pointerState, bool doublePress) { }
        #endregion IBaseInputEventFiller implementation
    }

    /// <summary>
    /// Holds one winning window. Init fills winStart and winEnd as width fractions, and active
    /// marks whether GetResult should consider it.
    /// </summary>
    public class ExpeditionDesicionSliderCorrect : MonoBehaviour
    {
        public RectTransform rectTransform;
        [HideInInspector] public float winStart;
        [HideInInspector] public float winEnd;
        [HideInInspector] public bool active;
    }
}
