/*
 * Works out the recording's output size in pixels. For every preset type, width and height come
 * from a fixed base size (long side 1920) multiplied by zoom. For the e_equipment type, the base
 * size follows the screen's aspect ratio. For e_custom, width and height are set directly through
 * SetWidth and SetHeight, each clamped to 192..3840. Changing type or zoom recalculates the size
 * unless the type is custom.
 */
using UnityEngine;

namespace VideoRecord
{
    public class RecordResolutionyData
    {
        public RecordResolutionyBLType type;
        public float zoom { get; private set; } = 1;
        public const float min_zoom = 0.1f;
        public const float max_zoom = 2;
        public int width { get; private set; } = default_size;
        public int height { get; private set; } = 1080;
        public const int default_size = 1920;
        public RecordResolutionyData Copy()
        {
            return new RecordResolutionyData
            {
                type = type,
                zoom = zoom,
                width = width,
                height = height,
            };
        }
        public void Reset()
        {
            type = RecordResolutionyBLType.e_16_9;
            zoom = 1;
            UpdateResolutiony();
        }
        /// <summary>
        /// Compares type with the enum's default value and zoom with 1. Width and height are not
        /// checked.
        /// </summary>
        public bool CheckIsReset()
        {
            if (type != default)
            {
                return false;
            }
            if (zoom != 1)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Custom type skips the whole recalculation, so switching to e_custom or changing zoom
        /// while custom keeps the last width and height.
        /// </summary>
        void UpdateResolutiony()
        {
            if (type != RecordResolutionyBLType.e_custom)
            {
                float w = 0;
                float h = 0;
                switch (type)
                {
                    case RecordResolutionyBLType.e_16_9:
                        w = 1920;
                        h = 1080;
                        break;
                    case RecordResolutionyBLType.e_9_16:
                        h = 1920;
                        w = 1080;
                        break;
                    case RecordResolutionyBLType.e_4_3:
                        w = 1920;
                        h = 1440;
                        break;
                    case RecordResolutionyBLType.e_3_4:
                        h = 1920;
                        w = 1440;
                        break;
                    case RecordResolutionyBLType.e_1_1:
                        h = 1920;
                        w = 1920;
                        break;
                    case RecordResolutionyBLType.e_2_1:
                        w = 1920;
                        h = 960;
                        break;
                    case RecordResolutionyBLType.e_equipment:
                        // The long side is 1920 and the short side is scaled to the screen's
                        // ratio. For example, a 2560x1440 screen gives 1920 by 1920*1440/2560 =
                        // 1080.
                        if (Screen.width > Screen.height)
                        {
                            w = 1920;
                            h = default_size * Screen.height / (Screen.width * 1.0f);
                        }
                        else
                        {
                            h = 1920;
                            w = default_size * Screen.width / (Screen.height * 1.0f);
                        }
                        break;
                }
                // With zoom 0.5 and 16:9, this gives 960x540.
                width = Mathf.RoundToInt(w * zoom);
                height = Mathf.RoundToInt(h * zoom);
            }
        }
        public bool SetRecordResolutionyBLType(RecordResolutionyBLType t)
        {
            if (t == type)
            {
                return false;
            }
            type = t;
            UpdateResolutiony();
            return true;
        }
        //倍率
        public bool SetResolutionyZoom(float f)
        {
            if (zoom == f)
            {
                return false;
            }
            zoom = f;
            UpdateResolutiony();
            return true;
        }
        /// <summary>
        /// Presets return false here because their size is derived. Custom values are clamped, so
        /// 100 becomes 192 and 5000 becomes 3840.
        /// </summary>
        public bool SetWidth(int v)
        {
            if (type != RecordResolutionyBLType.e_custom)
            {
                return false;
            }
            int min = Mathf.RoundToInt(192);
            int max = Mathf.RoundToInt(3840);
            if (v < min)
            {
                v = min;
            }
            if (v > max)
            {
                v = max;
            }
            if (v == width)
            {
                return false;
            }
            width = v;
            return true;
        }
        public bool SetHeight(int v)
        {
            if (type != RecordResolutionyBLType.e_custom)
            {
                return false;
            }
            int min = Mathf.RoundToInt(192);
            int max = Mathf.RoundToInt(3840);
            if (v < min)
            {
                v = min;
            }
            if (v > max)
            {
                v = max;
            }
            if (v == height)
            {
                return false;
            }
            height = v;
            return true;
        }
    }
}
