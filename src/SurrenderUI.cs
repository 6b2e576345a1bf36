/*
 * Hold-to-surrender button. Holding B during the InMatch phase, or pressing the pointer on the
 * button, starts a timer, and releasing resets it. Update fills the gauge over the first second
 * and calls the handler's Surrender after 1.5 s.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SurrenderUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public MatchHandler Handler;
    public InputHandler Input;
    public Image Gauge;
    private bool IsRunning;
    private float Pressing;
    
    private void Start()
    {
        this.Input.BindButton(ButtonType.B, h => this.Handler.Phase == MatchPhase.InMatch, this.Run);
        this.Input.BindRelease(ButtonType.B, h => this.Handler.Phase == MatchPhase.InMatch, this.Stop);
    }

    /// <summary>
    /// Resets on every activation, because a surrender hides the object while the timer is still
    /// set.
    /// </summary>
    private void OnEnable()
    {
        this.IsRunning = false;
        this.Pressing = 0;
        this.Gauge.fillAmount = 0;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        this.Run();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.Stop();
    }

    public void Run() {
        this.Pressing = 0;
        this.IsRunning = true;
        this.GetComponent<UIHover>().Focused = true;
    }

    public void Stop()
    {
        this.GetComponent<UIHover>().Focused = false;
        this.IsRunning = false;
        this.Pressing = 0;
        this.Gauge.fillAmount = 0;
    }

    private void Update()
    {
        if (!this.IsRunning)
        {
            return;
        }
        this.Pressing += Time.deltaTime;
        // The gauge is full after 1 s but the surrender needs 1.5 s, so it stays full for the last
        // half second.
        var progress = Mathf.Min(1, this.Pressing);
        this.Gauge.fillAmount = progress;
        if (this.Pressing >= 1.5f)
        {
            this.Pressing = 0;
            this.Gauge.fillAmount = 0;
            this.IsRunning = false;

            // The button is hidden before Surrender is called, so it cannot fire again during the
            // same hold.
            this.gameObject.SetActive(false);
            this.Handler.Surrender();
        }


    }
}
