/*
 * Drives a scene's shared dialog, which has a yes/no variant and a single-button variant. The
 * static Init overloads turn localization keys into strings, find the object tagged "Modal" and
 * call the matching instance Init. That Init fills the texts, rewires the buttons and pushes the
 * dialog's CanvasGroup onto FocusStack; the cancel or close button pops it again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

namespace Syvovan.UI
{
public class Modal : MonoBehaviour
{
    public CanvasGroup YesNoModal;
    public CanvasGroup OkModal;

    public Text YesNoDesc;
    public Text Yes;
    public Text No;
    public Text OkDesc;
    public Text Close;
    public Button YesButton;
    public Button NoButton;
    public Button CloseButton;


    public void Init(string desc, string yes, string no, UnityAction yesHandler)
    {
        YesNoDesc.text = desc;
        Yes.text = yes;
        No.text = no;

        // Clearing first stops handlers from earlier openings piling up. The yes button runs only
        // yesHandler and does not pop FocusStack itself.
        YesButton.onClick.RemoveAllListeners();
        YesButton.onClick.AddListener(yesHandler);

        NoButton.onClick.RemoveAllListeners();
        NoButton.onClick.AddListener(() =>
        {
            FocusStack.Pop();
        });

        FocusStack.Push(YesNoModal);
    }

    public void Init(string desc, string close)
    {
        OkDesc.text = desc;
        Close.text = close;

        CloseButton.onClick.RemoveAllListeners();
        CloseButton.onClick.AddListener(() => {
            FocusStack.Pop();
        });

        FocusStack.Push(OkModal);
    }

    /// <summary>
    /// Needs an active object tagged "Modal" that carries a Modal component. Each key is resolved
    /// against I18n.Info.Table with its optional parameters.
    /// </summary>
    public static void Init(UnityAction yesHandler, string descKey, Dictionary<string, string> descParam = null, string yesKey = "common.yes", Dictionary<string, string> yesParam = null, string noKey = "common.cancel", Dictionary<string, string> noParam = null)
    {
        var desc = new I18nString(descKey, I18n.Info.Table).Build(descParam);
        var yes = new I18nString(yesKey, I18n.Info.Table).Build(yesParam);
        var no = new I18nString(noKey, I18n.Info.Table).Build(noParam);

        GameObject.FindGameObjectWithTag("Modal").GetComponent<Modal>().Init(desc, yes, no, yesHandler);
    }

    public static void Init(string descKey, Dictionary<string, string> descParam = null, string closeKey = "common.close", Dictionary<string, string> closeParam = null)
    {
        var desc = new I18nString(descKey, I18n.Info.Table).Build(descParam);
        var close = new I18nString(closeKey, I18n.Info.Table).Build(closeParam);

        GameObject.FindGameObjectWithTag("Modal").GetComponent<Modal>().Init(desc, close);
    }
}
}
