/*
 * Shows the frame rate in a Text on the same object and sets the game's target frame rate to 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fps : MonoBehaviour
{
    Text text;
    private float m_LastUpdateShowTime = 0f;    //上一次更新帧率的时间;               
    private float m_UpdateShowDeltaTime = 0.01f;//更新帧率的时间间隔;
    private int m_FrameUpdate = 0;              //帧数;
    private float m_FPS = 0;                    //帧率;
    void Start()
    {
        text = GetComponent<Text>();
    }
    private void Awake()
    {
        Application.targetFrameRate = 100;
    }
    // Update is called once per frame  
    void Update()
    {
        m_FrameUpdate++;
        text.text = m_FPS.ToString("0.");
        if (Time.realtimeSinceStartup - m_LastUpdateShowTime >= m_UpdateShowDeltaTime)//现在的时间-上次更新的时间 达到间隔时更新一次
        {
            // Frames counted divided by the real time elapsed; for example, 3 frames over 0.03 s
            // give 100. The text assigned above still shows the value from the previous window.
            m_FPS = m_FrameUpdate / (Time.realtimeSinceStartup - m_LastUpdateShowTime);//总帧数/时间 = 帧率
            m_FrameUpdate = 0;
            m_LastUpdateShowTime = Time.realtimeSinceStartup;
        }

    }
}
