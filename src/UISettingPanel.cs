/*
 * Persistent singleton settings panel for screen resolution and two volume levels. The volumes
 * live in static fields, so they survive scene loads and are reapplied at Start. Music means every
 * AudioSource without an AudioManager component, and effects means every source that has one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISettingPanel : Tools.Singleton<UISettingPanel>
{
    /// <summary>
    /// The default of 1 is full volume on the AudioSource.volume scale.
    /// </summary>
    public static float volumeMusic = 1f, volumeFx = 1f;

    public Button btn_Back;
    public Dropdown dropdown_ScreenSet;
    public Transform thisPanel;
    public Slider volumeMusicSlider, volumeFxSlider;
    protected override void Awake()
    {
        base.Awake();
        btn_Back.onClick.AddListener(ClosePanel);
        dropdown_ScreenSet.onValueChanged.AddListener(a => { SetScreen(); });
        volumeMusicSlider.onValueChanged.AddListener(a => { VolumeMusicChanged(volumeMusicSlider.value); });
        volumeFxSlider.onValueChanged.AddListener(a => { VolumeFxChanged(volumeFxSlider.value); });
        // DontDestroyOnLoad keeps the panel, and its slider listeners, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }
    private void Start() {
        SetVolumeMusic();       
        SetVolumeFx();
    }
    
    public void ClosePanel(){
        thisPanel.gameObject.SetActive(false);
    }
    public void SetScreen(){
        int i = dropdown_ScreenSet.value;//触发事件的变量的当前值
        string value= dropdown_ScreenSet.options[i].text ;//变量当前值的文本
        // Matches the exact option label; a label not listed here changes nothing.
        switch (value)
        {
            case "1920 X 1080 (全屏)":
                Screen.SetResolution(1920, 1080, true);
                break;
            case "1920 X 1080":
                Screen.SetResolution(1920, 1080, false);
                break;
            case "1600 X 900":
                Screen.SetResolution(1600, 900, false);
                break;
            case "1280 X 720":
                Screen.SetResolution(1280, 720, false);
                break;
        }
    }
    public void VolumeMusicChanged(float volume){
        volumeMusic = volume;
        SetVolumeMusic();
    }
    public void VolumeFxChanged(float volume){
        volumeFx = volume;
        SetVolumeFx();
    }
    public void SetVolumeMusic(){
        // FindObjectsOfType returns only active objects, so sources that appear later keep their
        // own volume until the next change or Start.
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>();    //取得背景音乐
        foreach (AudioSource _as in audioSources)
        {
            if (_as.GetComponent<Managers.AudioManager>() == null)    //音效源除外
            {
                _as.volume = volumeMusic;
            }
        }
        // Setting the slider raises onValueChanged only if the value differs, so the call back
        // through VolumeMusicChanged ends after one round.
        volumeMusicSlider.value = volumeMusic;
    }
    public void SetVolumeFx(){
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource _as in audioSources)
        {
            if (_as.GetComponent<Managers.AudioManager>() != null)    //只取音效源
            {
                _as.volume = volumeFx;
            }
        }
        volumeFxSlider.value = volumeFx;
    }
}
