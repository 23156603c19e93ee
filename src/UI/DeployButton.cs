/*
 * Forwards pointer events on a shop button to GameManager. A press starts deploying its
 * PurchaseInfo, each drag event reports the drag and shows addEffect, and release ends the drag
 * and hides the effect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Managers;

namespace UI
{
    public class DeployButton : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
    {
        public PurchaseInfo PurchaseInfo;
        public GameObject addEffect;
        public void OnDrag(PointerEventData eventData)
        {
            GameManager.Instance.OnDeployDrag();
            addEffect.SetActive(true);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            GameManager.Instance.BeginDeploy(this.PurchaseInfo);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            GameManager.Instance.EndDrag();
            addEffect.SetActive(false);
        }
    }
}
