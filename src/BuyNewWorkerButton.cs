/*
 * Shows a worker-purchase button and keeps its price board current every frame. It appears only
 * when asked to, when the state flag allows it and when the resource-part upgrade counts as
 * unlocked at level 1. At the worker cap the price board is swapped for a max marker and presses
 * do nothing.
 */
using UnityEngine;

namespace Game
{
  public class BuyNewWorkerButton : MonoBehaviour
  {
    [SerializeField] private GameObject maxWorkerBack;
    [SerializeField] private ResourceBoardPanel boardPanel;

    private LevelHub Hub { get { return LevelHub.Instance; } }



    public void Show(bool show)
    {
      if (show && Hub.State.showNewWorkerButton && Hub.upgradesLogic.IsUpgradeUnlocked(Hub.upgradeSpecs.resourcePart, 1))
      { gameObject.TransitionIn(false, false); UpdateCost(); }
      else { gameObject.TransitionOut(); }
    }

    private void Update()
    {
      UpdateCost();
    }

    private void UpdateCost()
    {
      // This is the same cap test as Press, so what is shown and what can be bought always agree.
      if (Hub.workersLogic.GetTotalWorkerCount() < Hub.configLevel.workerParams.workerMax.Get())
      {
        ResourceSet cost = Hub.resourceLogic.GetWorkerCost();
        boardPanel.SetResources("", cost, Hub.State.resourceSet, false, true);

        maxWorkerBack.SetActive(false);
        boardPanel.gameObject.SetActive(true);
      }
      else
      {
        maxWorkerBack.SetActive(true);
        boardPanel.gameObject.SetActive(false);
      }
    }

    public void Press()
    {
      if (gameObject.activeInHierarchy && Hub.workersLogic.GetTotalWorkerCount() < Hub.configLevel.workerParams.workerMax.Get())
      { Hub.resourceLogic.BuyWorker(); }
    }
  }
}
