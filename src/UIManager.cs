/*
 * Refreshes the in-game HUD every frame from GameManager: moveCost, currentMoney, the boci value
 * and the enemies remaining. It also derives GameManager.enemyClear from the remaining count, and
 * calls WinThisGame once when boci 6 is cleared with the king alive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public Text piaceText, moneyText, nowLevel, totalEnemy, remainings;

    private int nowWave;
    // 关卡
    public GameObject[] enemyCreat = new GameObject[6];// 先自己拖

    private bool winUIOn;
    public Text destoryEnemyText; 
    public Button Btn;
    public Transform SettingPanel;

    public int destoryEnemyAmount;
    public event Action destoryEnemyAction;
    private void Awake() {
        Btn.onClick.AddListener(()=>{
            OpenSettingPanel();
        });
    }
    public void OpenSettingPanel(){
        SettingPanel.gameObject.SetActive(true);
    }
    private void Update() {
        piaceText.text = Managers.GameManager.Instance.moveCost.ToString();
        moneyText.text = Managers.GameManager.Instance.currentMoney.ToString();

        if(Managers.GameManager.Instance.boci!=0)
        {
            // Pads the count to two digits: 7 children show as "07" and 12 as "12", so a cleared
            // group reads "00".
            if(enemyCreat[Managers.GameManager.Instance.boci-1].transform.childCount<10)
            {
                remainings.text = "0"+enemyCreat[Managers.GameManager.Instance.boci-1].transform.childCount.ToString();
            }
            else{
                remainings.text = enemyCreat[Managers.GameManager.Instance.boci-1].transform.childCount.ToString();
            }
            
        }
        // nowWave starts at 0, so these texts are first set when boci moves away from 0.
        if(nowWave!=Managers.GameManager.Instance.boci)
        {
            nowWave=Managers.GameManager.Instance.boci;
            nowLevel.text=Managers.GameManager.Instance.boci.ToString();
            totalEnemy.text=enemyCreat[Managers.GameManager.Instance.boci-1].transform.childCount.ToString();
        }

        // Clearing is judged from the displayed text, so it relies on the padding above producing
        // exactly "00".
        if(remainings.text == "00")
        {
            Managers.GameManager.Instance.enemyClear = true;
        }
        else{
            Managers.GameManager.Instance.enemyClear = false;
        }

        // winUIOn latches so that WinThisGame is called once; it resets only when boci returns to
        // 0.
        if(Managers.GameManager.Instance.boci == 6 && Managers.GameManager.Instance.enemyClear && !Managers.GameManager.Instance.kingIsDead && !winUIOn)
        {
            winUIOn = true;
            Managers.GameManager.Instance.WinThisGame();
        }

        if(Managers.GameManager.Instance.boci == 0)
        {
            winUIOn = false;
        }
         
    }
    public void DestoryEnemy(){
        // Each call adds 5 to the count, then raises destoryEnemyAction if anything has
        // subscribed.
        destoryEnemyAmount+=5;
        destoryEnemyText.text= "Amount: "+destoryEnemyAmount.ToString();
        if (destoryEnemyAction!= null)
        {
            destoryEnemyAction();
        }
    }
}
