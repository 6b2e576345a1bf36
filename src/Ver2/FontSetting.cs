/*
 * Font settings for one size slot and language set. Size and MinSize bound TextResizer's fitting,
 * and ResizeUpdate enables its per-frame refit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ver2
{
    [Serializable]
    public class FontSetting
    {
        public List<string> Lang;
        public int ResizerType;

        public int MinSize;
        public int Size;
        public float LineSpacing;

        public Font FontType;

        public bool ResizeUpdate;
    }
}
