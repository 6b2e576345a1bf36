/*
 * Effect view that plays a 1.2 second eased run, then destroys itself. Render runs on every eased
 * step. It draws one line from the caster to each active enemy view and feeds the background
 * shader the caster's offset from the field centre and the angles toward the enemies. Lines maps
 * each enemy object to its line, so a line is made once and remade only after it has been
 * destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GunnerUltEffect : EffectView
{
    private Dictionary<GameObject, GameObject> Lines = new Dictionary<GameObject, GameObject>();
    public GameSetting Setting;
    public SpriteRenderer Background;
    public GameObject LinePrefab;
    private GameView View;
    // Start is called before the first frame update
    void Start()
    {
        View = GameObject.Find("GameView").GetComponent<GameView>();
        StartCoroutine(UltRoutine());
    }

    IEnumerator UltRoutine()
    {
        yield return UIAnimations.Ease(0, 1, EasingFunction.Ease.EaseOutExpo, 1.2f, Render);
        Destroy(gameObject);
    }

    void Render(float ratio)
    {
        ChampionView view = Caster.GetComponent<ChampionView>();
        transform.localPosition = new Vector3(269, 116, 0);
        var views = View.GetViewByTeam((view.Info as Champion).Team.Enemy()).Where(e => e.activeSelf).ToList();
        // The offset from the field centre is divided by 1024; for example x 612 on a 1024-wide
        // field gives 100/1024 ≈ 0.098, which moves the shader centre x to about 0.598.
        float xratio = (view.GamePosition.x - Setting.Width * 0.5f) / 1024;
        float yratio = (view.GamePosition.y - Setting.Height * 0.5f) / 1024;

        Background.material.SetVector("_Center", new Vector4(0.5f + xratio, 0.527f + yratio, 0, 0));

        List<float> angles = new List<float>();
        foreach (var target in views)
        {
            // A line destroys itself when its target goes inactive, so a destroyed entry tests
            // false and a new line replaces it.
            if (!Lines.ContainsKey(target) || !Lines[target])
            {
                var line = Instantiate(LinePrefab);
                line.GetComponent<GunnerUltLine>().From = Caster;
                line.GetComponent<GunnerUltLine>().Target = target;
                line.transform.SetParent(transform, false);
                line.transform.localPosition = Vector3.zero;
                if (Lines.ContainsKey(target))
                {
                    Lines[target] = line;
                }
                else
                    Lines.Add(target, line);
            }
        }
        // At most 30 angles, in radians from Atan2, reach the shader.
        foreach (var target in views.Take(30))
        {
            var delta = target.transform.position - view.transform.position;
            angles.Add(Mathf.Atan2(delta.y, delta.x));
        }
        if (angles.Count > 0)
        {
            Background.material.SetFloatArray("_Angles", angles);
        }
        Background.material.SetInt("_AngleCount", angles.Count);
        // As ratio goes from 0 to 1, Size falls from 0.03 to 0.02 and AngleLen falls from 0.1 to
        // 0.
        Background.material.SetFloat("_Size", 0.03f - ratio * 0.01f);
        Background.material.SetFloat("_AngleLen", 0.1f - ratio * 0.1f);
    }
}
