/*
 * Shows one queued unit and handles its removal and drag-and-drop reordering. BeginDrag and
 * EndDrag set the queue's shared dragging field. Each row's Update reads that field together with
 * its own hover flag and the pointer's side, then shows either the dragged marker or a left or
 * right drop indicator. Drop applies the same side test and asks the queue to move the dragged
 * unit.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game {
  public class AssaultQueueUnit : MonoBehaviour {

    private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

    private GlobalHub GHub { get { return BaseSingleton<GlobalHub>.Instance; } }

    [SerializeField] private AssaultQueue assaultQueue;
    [SerializeField] private Image unitImage;
    [SerializeField] private Image dragMarker;
    [SerializeField] private Image dragTargetLeft;
    [SerializeField] private Image dragTargetRight;
    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private TextMeshProUGUI costText;
    [SerializeField] private TextMeshProUGUI statsText;

    [HideInInspector] public AssaultQueueUnitData data;

    private bool hovering;

    public void Init(AssaultQueue assaultQueue, AssaultQueueUnitData data) {
      this.assaultQueue = assaultQueue;
      this.data = data;

      // The image comes from the unit prefab for this element. The name reads element-unit, and
      // the stats read health then power, each followed by its emoji.
      unitImage.sprite = data.unitSpec.GetUnitPrefab(data.elementalType).GetComponent<Unit>().guideImage;
      nameText.text = data.elementalType.labelTran.GetText() + "-" + data.unitSpec.labelTran.GetText();
      costText.text = data.cost.GetResourceString();
      statsText.text = data.unitSpec.Health + Hub.textLogic.GetEmojiChar(Hub.configText.emoji_golemHealth) + " ";
      statsText.text += data.unitSpec.Power + Hub.textLogic.GetEmojiChar(Hub.configText.emoji_golemDamage);
    }

    void Update() {
      if (assaultQueue.dragging != null) {
        if (assaultQueue.dragging == data) {
          dragMarker.gameObject.SetActive(true);
          dragTargetLeft.gameObject.SetActive(false);
          dragTargetRight.gameObject.SetActive(false);
        } else if (hovering) {

          dragMarker.gameObject.SetActive(false);

          if (IsMouseRight()) {
            // No right indicator appears when the dragged unit sits directly before this one,
            // which is the same case Drop ignores.
            if (assaultQueue.dragging.index != data.index - 1) {
              dragTargetRight.gameObject.SetActive(true);
            }
            dragTargetLeft.gameObject.SetActive(false);
          } else {
            // No left indicator appears when the dragged unit sits directly after this one,
            // matching Drop.
            if (assaultQueue.dragging.index != data.index + 1) {
              dragTargetLeft.gameObject.SetActive(true);
            }
            dragTargetRight.gameObject.SetActive(false);
          }

        } else {
          dragMarker.gameObject.SetActive(false);
          dragTargetLeft.gameObject.SetActive(false);
          dragTargetRight.gameObject.SetActive(false);
        }
      } else {
        dragMarker.gameObject.SetActive(false);
        dragTargetLeft.gameObject.SetActive(false);
        dragTargetRight.gameObject.SetActive(false);
      }
    }

    public void PressRemove() {
      assaultQueue.Remove(data);
    }

    public void BeginDrag() {
      assaultQueue.dragging = data;
    }

    public void EndDrag() {
      assaultQueue.dragging = null;
    }

    public void MouseEnter() {
      hovering = true;
    }

    public void MouseExit() {
      hovering = false;
    }


    /// <summary>
    /// Nothing happens when nothing is dragged or the unit is dropped on itself. The pointer's side
    /// picks the front flag passed to Move, and the neighbour cases skipped by Update change
    /// nothing.
    /// </summary>
    public void Drop() {
      if (assaultQueue.dragging != null && assaultQueue.dragging != data) {
        if (IsMouseRight()) {
          if (assaultQueue.dragging.index != data.index - 1) {
            assaultQueue.Move(assaultQueue.dragging, data, true);
          }
        } else {
          if (assaultQueue.dragging.index != data.index + 1) {
            assaultQueue.Move(assaultQueue.dragging, data, false);
          }
        }
      }
    }

    /// <summary>
    /// True when the pointer's x lies to the right of this row's position.
    /// </summary>
    private bool IsMouseRight() {
      return transform.position.x < GHub.inputLogic.GetPointerState().position.x;
    }


  }
}
