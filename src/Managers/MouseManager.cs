/*
 * Each frame, casts a ray from the mouse and, unless a deploy drag is running, routes a held left
 * button. Clicking a white piece selects it through GameManager; clicking a tile during the
 * prepare phase moves the selected piece there and deselects it.
 */
using UnityEngine;

namespace Managers
{
    public class MouseManager : MonoBehaviour
    {
        //射线
        private RaycastHit hit;
        // Update is called once per frame
        void Update()
        {
            MouseUpdate();
        }
        private void MouseUpdate()
        {
            // Camera.main is null when no camera is tagged MainCamera.
            if(Camera.main == null)
            {
                return;
            }
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit) && !GameManager.Instance.deployFlag)
            {
                if (hit.collider.CompareTag("Tile"))
                {
                    if (GameManager.Instance.currentSelectedWhitePiece != null && GameManager.Instance.isPreparePhase && Input.GetMouseButton(0))
                    {
                        GameManager.Instance.currentSelectedWhitePiece.MoveToTarget(hit.collider.GetComponent<Map.Tile>());
                        GameManager.Instance.DeselectPiece();
                    }
                }
                else if (hit.collider.CompareTag("White Piece") || hit.collider.CompareTag("White King"))
                {
                    // GetMouseButton is true on every frame the button is held, so holding over a
                    // piece reselects it each frame.
                    if (Input.GetMouseButton(0))
                    {
                        GameManager.Instance.SelectPiece(hit.collider.GetComponent<Pieces.White.WhitePiece>());
                    }
                }
            }
        }
    }
}
