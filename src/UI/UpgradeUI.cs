/*
 * Panel that sends its three buttons to the selected white piece's UpGrade methods and disables
 * each button once that upgrade's flag is set. Awake binds the buttons from fixed child slots,
 * OnEnable syncs them with the selected piece, and each click refreshes the child Property
 * display.
 */
using UnityEngine;
using UnityEngine.UI;
using Managers;

namespace UI
{
    public class UpgradeUI : MonoBehaviour
    {
        public Button upgrade1, upgrade2, upgrade3;
        public Image image1, image2, image3;
        public Property myProperty;
        private void Awake()
        {
            // Children 3, 4 and 5 must each carry both a Button and an Image.
            upgrade1 = transform.GetChild(3).GetComponent<Button>();
            image1   = transform.GetChild(3).GetComponent<Image>();
            upgrade2 = transform.GetChild(4).GetComponent<Button>();
            image2   = transform.GetChild(4).GetComponent<Image>();
            upgrade3 = transform.GetChild(5).GetComponent<Button>();
            image3   = transform.GetChild(5).GetComponent<Image>();
            myProperty = GetComponentInChildren<Property>();
        }
        /// <summary>
        /// Reads currentSelectedWhitePiece without a null check, so a piece must be selected before
        /// the panel is enabled.
        /// </summary>
        private void OnEnable()
        {
            upgrade1.interactable = !GameManager.Instance.currentSelectedWhitePiece.isUpgraded[0];
            upgrade2.interactable = !GameManager.Instance.currentSelectedWhitePiece.isUpgraded[1];
            upgrade3.interactable = !GameManager.Instance.currentSelectedWhitePiece.isUpgraded[2];
        }
        // Start is called before the first frame update
        void Start()
        {
            // Start runs once per component, so re-enabling the panel does not stack duplicate
            // handlers.
            if (upgrade1 != null)
            {
                upgrade1.onClick.AddListener(UpGrade1);
            }
            if (upgrade2 != null)
            {
                upgrade2.onClick.AddListener(UpGrade2);
            }
            if (upgrade3 != null)
            {
                upgrade3.onClick.AddListener(UpGrade3);
            }
        }

        void UpGrade1()
        {
            // Acts on whichever piece is selected at the moment of the click.
            if (GameManager.Instance.currentSelectedWhitePiece != null && upgrade1.onClick != null)
            {   
                GameManager.Instance.currentSelectedWhitePiece.UpGrade1();
                upgrade1.interactable = !GameManager.Instance.currentSelectedWhitePiece.isUpgraded[0];
                upgrade1.interactable = false;            
                myProperty.UpdateProperty();
            }
        }
        void UpGrade2()
        {
            if (GameManager.Instance.currentSelectedWhitePiece != null && upgrade2.onClick != null)
            {
                GameManager.Instance.currentSelectedWhitePiece.UpGrade2();
                // If the purchase was refused, the flag stays false and the button stays clickable
                // for another try.
                upgrade2.interactable = !GameManager.Instance.currentSelectedWhitePiece.isUpgraded[1];
                myProperty.UpdateProperty();
            }
        }
        void UpGrade3()
        {
            if (GameManager.Instance.currentSelectedWhitePiece != null && upgrade3.onClick != null)
            {
                GameManager.Instance.currentSelectedWhitePiece.UpGrade3();
                upgrade3.interactable = !GameManager.Instance.currentSelectedWhitePiece.isUpgraded[2];
                myProperty.UpdateProperty();
            }
        }
    }
}
