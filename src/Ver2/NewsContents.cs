/*
 * Base for news body views. `Init` stores the detail flag and hands off to the subclass's
 * `InitInternal`. `Start` binds the Menu button to `ConfirmNews`, which subclasses override to
 * commit a choice.
 */
using UnityEngine;
using Syvovan.UI;
namespace Ver2 {
public class NewsContents : MonoBehaviour {
    protected bool InDetail;
    public virtual void Start() {
        GameObject.FindGameObjectWithTag("InputHandler").GetComponent<InputHandler>().BindButton(ButtonType.Menu, 0, ConfirmNews);
    }
    public void Init(News news, bool inDetail = false) {
        this.InDetail = inDetail;
        this.InitInternal(news);
    }

    protected virtual void InitInternal(News news) { }

    public virtual void ConfirmNews() { }

    protected void TriggerFocus() {
        // Climbs to the nearest UILayout above the parent and refocuses its UIElement, so focus
        // lands on the rebuilt content.
        this.transform.parent.GetComponentInParent<UILayout>().gameObject.GetComponent<UIElement>().TriggerFocus();
    }
}
}
