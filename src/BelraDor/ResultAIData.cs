/*
 * Defines the request and result shapes for the AI generation service, along with the logic that
 * keeps a user's prompt choices consistent. Requests deriving from RequestAIBase are stamped by
 * InitSige with a phone number and a signature built from that phone and the action. Each prompt
 * group owns a list of options, and a group can depend on an option chosen in another group.
 * ClickPrompt toggles one option, and CheckLastPromptAndChoose then recomputes the active groups,
 * re-matches the choices, adds defaults and drops choices that no longer apply. Options are
 * matched by title throughout, except where List.Contains compares references.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraDor
{
    //======================================================================
    public class RequestAIBase
    {
        public string phone = "";
        public string action = "prompt";   //  创建图片参数 create_image； 图片列表 image_list
        public string sign = "";

        /// <summary>
        /// Phone is fetched first because the signature is computed from that phone together with
        /// the action. Swapping the two assignments would sign with the previous phone. Calling it
        /// again with another action replaces all three fields.
        /// </summary>
        public void InitSige(string action)
        {
            this.action = action;
            phone = APIConfigNew.GetAIPhone();
            sign = APIConfigNew.GetAISige(phone, action);
        }
    }

    public class RequestAIImagePromptC : RequestAIBase
    {
        public enum EType
        {
            none,
            image,
            guiti,
            maopi,
            CAD,
            indoorLine,
            outdoorLine,
        }

        public int type = 1;        //1:图像生成；2:骨体生成；3:毛皮生成
        public int is_generated = 1;

        /// <summary>
        /// The cast goes by ordinal with no range check: 1 gives image, 4 gives CAD, 0 gives none,
        /// and a value above 6 gives an unnamed EType rather than an error.
        /// </summary>
        public EType GetEType()
        {
            return (EType)type;
        }
    }

    /// <summary>
    /// A single prompt group. A nonzero depend_id makes the group conditional: it is active only
    /// while the group with that id has a chosen option whose title equals depend_value.
    /// default_value lists option titles, separated by '|', that are selected automatically when
    /// the group becomes active.
    /// </summary>
    public class ResultAIImagePromptC
    {
        public int id;
        public string title = "";
        public int is_required;
        public int depend_id;
        public string depend_value = "";
        public string desc = "";
        public int is_multiple;
        public string default_value;
        public List<ResultAIImagePromptSingleC> prompt_content;

        public bool CheckIsRequired()
        {
            // Only exactly 1 counts as true, so 2 or -1 read as false. CheckIsMultiple follows the
            // same rule.
            return is_required == 1;
        }
        public bool CheckIsMultiple()
        {
            return is_multiple == 1;
        }

        /// <summary>
        /// With depend_id 0 the group is unconditional and the lists are never read. Otherwise each
        /// choice is traced to its owning group by title. Example: with depend_id 7 and
        /// depend_value Wood, a chosen option titled Wood whose owning group has id 7 returns true.
        /// </summary>
        public bool CheckRequiredIsActive(List<ResultAIImagePromptC> prompt, List<ResultAIImagePromptSingleC> choose)
        {
            if (depend_id == 0)
            {
                return true;
            }
            if (prompt == null || prompt.Count == 0)
            {
                return false;
            }
            if (choose == null || choose.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < choose.Count; i++)
            {
                ResultAIImagePromptSingleC temp = choose[i];
                // FindBelong returns the first group that has an option with this title. If two
                // groups share a title, the choice is credited to the earlier group.
                ResultAIImagePromptC temp_fr = FindBelong(prompt, temp);
                if (temp_fr != null && temp_fr.id == depend_id && temp.title == depend_value)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps choose limited to options of active groups and fills temp_prompt with exactly the
        /// active groups; both ref lists are created if null. The method re-matches each choice to
        /// the current option object with that title, then recomputes the active groups. It adds
        /// defaults for newly active groups and removes choices from inactive ones. It runs again
        /// whenever something was removed or the selection grew, so changes cascade through chains
        /// of dependent groups.
        /// </summary>
        public static void CheckLastPromptAndChoose(List<ResultAIImagePromptC> prompt, ref List<ResultAIImagePromptSingleC> choose, ref List<ResultAIImagePromptC> temp_prompt)
        {
            if (choose == null)
            {
                choose = new List<ResultAIImagePromptSingleC>();
            }
            if (temp_prompt == null)
            {
                temp_prompt = new List<ResultAIImagePromptC>();
            }
            // These are copies, so they survive the clearing and reassignment below; they decide
            // which groups count as new and whether another pass is needed.
            List<ResultAIImagePromptSingleC> old_choose = new List<ResultAIImagePromptSingleC>();
            old_choose.AddRange(choose);
            List<ResultAIImagePromptC> old_temp_prompt = new List<ResultAIImagePromptC>();
            old_temp_prompt.AddRange(temp_prompt);
            temp_prompt.Clear();
            if (prompt == null)
            {
                choose.Clear();
                return;
            }
            //清除不再有效的sp
            List<ResultAIImagePromptSingleC> c_save = new List<ResultAIImagePromptSingleC>();
            for (int i = 0; i < choose.Count; i++)
            {
                ResultAIImagePromptSingleC c_temp = choose[i];
                if (c_temp != null)
                {
                    ResultAIImagePromptC fb = FindBelong(prompt, c_temp);
                    if (fb != null)
                    {
                        ResultAIImagePromptSingleC c_find = Find(fb.prompt_content, c_temp);
                        if (c_find != null)
                        {
                            c_save.Add(c_find);
                        }
                    }
                }
            }
            // The ref parameter is rebound to c_save, so the list the caller passed in is left
            // untouched. Choices whose title no longer exists in any group are dropped at this
            // point.
            choose = c_save;

            FindLastPrompt(prompt, choose, ref temp_prompt);
            for (int i = 0; i < temp_prompt.Count; i++)
            {
                ResultAIImagePromptC temp_p = temp_prompt[i];
                // Contains compares references, because the group class does not override Equals.
                // If prompt was rebuilt from new objects, every active group counts as new and its
                // defaults are applied again.
                if (temp_p != null && !old_temp_prompt.Contains(temp_p) && !(string.IsNullOrEmpty(temp_p.default_value)))
                {
                    // For example, A|B selects the options titled A and B. Titles that are not
                    // found are skipped, and options already chosen are not added twice.
                    string[] default_ids = temp_p.default_value.Split('|');
                    if (default_ids != null && default_ids.Length > 0)
                    {
                        for (int j = 0; j < default_ids.Length; j++)
                        {
                            ResultAIImagePromptSingleC temp_sp = Find(temp_p.prompt_content, default_ids[j]);
                            if (temp_sp != null && !(choose.Contains(temp_sp)))
                            {
                                choose.Add(temp_sp);
                            }
                        }
                    }
                }
            }

            bool is_redo = false;
            //清除不再有效的sp2
            for (int i = 0; i < choose.Count; i++)
            {
                ResultAIImagePromptSingleC c_temp = choose[i];
                if (c_temp == null || FindBelong(temp_prompt, c_temp) == null)
                {
                    choose.RemoveAt(i);
                    // Stepping back keeps the element that shifted into slot i from being skipped.
                    i--;
                    is_redo = true;
                }
            }

            if (choose.Count > old_choose.Count)
            {
                // Added defaults can activate further dependent groups, so growth triggers another
                // pass as well. That pass treats the current temp_prompt as its old list.
                is_redo = true;
            }

            if (is_redo)
            {
                CheckLastPromptAndChoose(prompt, ref choose, ref temp_prompt);
            }
        }

        /// <summary>
        /// Matches by option title, not by reference, and returns the first group in list order.
        /// Null or empty inputs give null.
        /// </summary>
        public static ResultAIImagePromptC FindBelong(List<ResultAIImagePromptC> prompt, ResultAIImagePromptSingleC target)
        {
            if (prompt == null || prompt.Count == 0)
            {
                return null;
            }
            if (target == null)
            {
                return null;
            }
            for (int i = 0; i < prompt.Count; i++)
            {
                ResultAIImagePromptC temp = prompt[i];
                if (temp != null && temp.prompt_content != null)
                {
                    if (Find(temp.prompt_content, target) != null)
                    {
                        return temp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first option of target, in target's own order, whose title appears in
        /// choose. For a single-choice group, that is its selected option.
        /// </summary>
        public static ResultAIImagePromptSingleC FindChoose(ResultAIImagePromptC target, List<ResultAIImagePromptSingleC> choose)
        {
            if (choose == null || choose.Count == 0)
            {
                return null;
            }
            if (target == null || target.prompt_content == null || target.prompt_content.Count == 0)
            {
                return null;
            }
            for (int i = 0; i < target.prompt_content.Count; i++)
            {
                ResultAIImagePromptSingleC temp = target.prompt_content[i];
                if (temp != null)
                {
                    if (Find(choose, temp) != null)
                    {
                        return temp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// choose must not be null, because it is iterated without a check. The output keeps the
        /// order of prompt, and groups with no options are never active.
        /// </summary>
        private static void FindLastPrompt(List<ResultAIImagePromptC> prompt, List<ResultAIImagePromptSingleC> choose, ref List<ResultAIImagePromptC> temp_prompt)
        {
            if (temp_prompt == null)
            {
                temp_prompt = new List<ResultAIImagePromptC>();
            }
            temp_prompt.Clear();
            if (prompt == null || prompt.Count == 0)
            {
                return;
            }

            // Only the first chosen title per group is recorded. In a multi-choice group, later
            // choices cannot satisfy a dependency.
            Dictionary<int, string> pt = new Dictionary<int, string>();
            for (int i = 0; i < choose.Count; i++)
            {
                ResultAIImagePromptSingleC temp = choose[i];
                if (temp != null)
                {
                    ResultAIImagePromptC fb_temp = FindBelong(prompt, temp);
                    if (fb_temp != null && !pt.ContainsKey(fb_temp.id))
                    {
                        pt.Add(fb_temp.id, temp.title);
                    }
                }
            }

            for (int i = 0; i < prompt.Count; i++)
            {
                ResultAIImagePromptC temp_p = prompt[i];
                if (temp_p != null && temp_p.prompt_content != null && temp_p.prompt_content.Count != 0)
                {
                    bool can_save = false;
                    if (temp_p.depend_id == 0)
                    {
                        can_save = true;
                    }
                    else if (pt.ContainsKey(temp_p.depend_id))
                    {
                        if (pt[temp_p.depend_id] == temp_p.depend_value)
                        {
                            can_save = true;
                        }
                    }
                    if (can_save)
                    {
                        temp_prompt.Add(temp_p);
                    }
                }
            }
        }

        private static ResultAIImagePromptSingleC Find(List<ResultAIImagePromptSingleC> prompt_content, ResultAIImagePromptSingleC target)
        {
            if (target == null)
            {
                return null;
            }
            return Find(prompt_content, target.title);
        }

        private static ResultAIImagePromptSingleC Find(List<ResultAIImagePromptSingleC> prompt_content, string title)
        {
            if (prompt_content == null || prompt_content.Count == 0)
            {
                return null;
            }
            // Empty titles never match, so an option left with its default empty title cannot be
            // found, kept or grouped.
            if (string.IsNullOrEmpty(title))
            {
                return null;
            }
            for (int i = 0; i < prompt_content.Count; i++)
            {
                ResultAIImagePromptSingleC temp = prompt_content[i];
                if (temp != null && temp.title == title)
                {
                    return temp;
                }
            }
            return null;
        }

        /// <summary>
        /// A second click on the same object removes it. Otherwise a multi-choice group simply adds
        /// the option, while a single-choice group first removes the option already chosen there.
        /// For example, with Modern chosen, clicking Classic in the same group leaves only Classic.
        /// Options that belong to no group are ignored. Active groups and defaults are not
        /// recomputed here.
        /// </summary>
        public static void ClickPrompt(List<ResultAIImagePromptC> prompt, ResultAIImagePromptSingleC s, ref List<ResultAIImagePromptSingleC> choose)
        {
            if (s == null)
            {
                return;
            }
            if (choose == null)
            {
                choose = new List<ResultAIImagePromptSingleC>();
            }

            if (choose.Contains(s))
            {
                choose.Remove(s);
                return;
            }

            ResultAIImagePromptC target = FindBelong(prompt, s);
            if (target == null)
            {
                return;
            }

            if (target.CheckIsMultiple())
            {
                choose.Add(s);
                return;
            }

            for (int i = 0; i < choose.Count; i++)
            {
                ResultAIImagePromptSingleC temp = choose[i];
                if (temp != null)
                {
                    ResultAIImagePromptC temp_target = FindBelong(prompt, temp);
                    if (temp_target != null)
                    {
                        if (target == temp_target)
                        {
                            choose.RemoveAt(i);
                            // Only one existing choice is removed, on the assumption that a
                            // single-choice group holds at most one.
                            break;
                        }
                    }
                }
            }
            choose.Add(s);
        }
    }

    public class ResultAIImagePromptSingleC
    {
        public string title = "";  //提示文字
        public string content = ""; //放进prompt里的内容
        public string image = "";
        public string desc = "";
    }
    //=============================================================
    public class RequestAIImageCreateC : RequestAIBase
    {
        //1:图像生成；2:骨体生成；3:毛皮生成；4:CAD转实物；5:室内线稿转实物；6:室外线稿转实物
        public string session_id = "";
        public int task_type = 1;
        public string prompt = "";
        public string prompt_title = "";
        public string size = "";
        public string source_image_1 = "";
        public string source_image_2 = "";
        public string source_image_3 = "";

        public string material_id = "";
    }
    public class ResultAIImageCreateC
    {
        public string task_no = "";
    }
    //=========================================
    public class RequestAIImageResultC : RequestAIBase
    {
        public string task_no = "";
    }

    public class ResultAIImageResultC
    {
        public enum EState
        {
            NotStarted,  //  未开始
            Generating,  //  生成中
            Success,     //  生成成功
            Failed,      //  生成失败
        }
        public long id;
        public string session_id = "";
        public int task_type = 1;
        public string task_no = "";
        public string task_title = "";
        public string source_image1 = "";
        public string source_image2 = "";
        public string source_image3 = "";
        public string first_frame = "";
        public string last_frame = "";
        public string front_image = "";
        public string left_image = "";
        public string right_image = "";
        public string back_image = "";
        public string top_image = "";
        public string bottom_image = "";
        public string left_front_image = "";
        public string right_front_image = "";
        public string prompt = "";
        public string prompt_title = "";
        public long status;
        public string result_image = "";
        public string result_video = "";
        public string model_preview_image = "";
        public int duration;
        public string resolution;
        public int enable_pbr;
        public string generate_type;
        public string model_file;
        public string start_at = "";
        public string finish_at = "";
        public string created_at = "";
        public string updated_at = "";
        public int user_id;
        public long material_id;
        public int waiting_num;
        /// <summary>
        /// status is narrowed from long to int before the cast. Values 0 to 3 map to the named
        /// states, and anything else gives an unnamed EState.
        /// </summary>
        public EState GetEState()
        {
            return (EState)(int)status;
        }
        public RequestAIImagePromptC.EType GetEType()
        {
            return (RequestAIImagePromptC.EType)task_type;
        }

        /// <summary>
        /// A null other leaves this object unchanged. The view images, model fields, duration,
        /// resolution, enable_pbr, generate_type and waiting_num are not copied and keep their
        /// current values.
        /// </summary>
        public void Copy(ResultAIImageResultC other)
        {
            if (other == null)
            {
                return;
            }
            id = other.id;
            session_id = other.session_id;
            task_type = other.task_type;
            task_no = other.task_no;
            task_title = other.task_title;
            source_image1 = other.source_image1;
            source_image2 = other.source_image2;
            source_image3 = other.source_image3;
            first_frame = other.first_frame;
            last_frame = other.last_frame;
            prompt = other.prompt;
            prompt_title = other.prompt_title;
            user_id = other.user_id;
            material_id = other.material_id;
            status = other.status;
            result_image = other.result_image;
            result_video = other.result_video;
            start_at = other.start_at;
            finish_at = other.finish_at;
            created_at = other.created_at;
            updated_at = other.updated_at;
        }
    }
    //============================================================
    public class RequestAIImageListC : RequestAIBase
    {
        public string order = "";
        public int page = 1;
        public int pagesize = 1;
    }
    //===========================================================
    public class RequestAIImageSessionListC : RequestAIBase
    {
        /// <summary>
        /// Being nullable lets an unset type be told apart from type 0.
        /// </summary>
        public int? task_type = null;
        public int page = 1;
        public int pagesize = 1;
    }
    public class ResultAISessionItem
    {
        public string session_id = "";
        public List<ResultAIImageResultC> tasks;
    }

    //=========================================
    public class RequestAIImageTaskBySessionC : RequestAIBase
    {
        public string session_id = "";
        public string order = "";
    }
    public class RequestAIImageDeleteC : RequestAIBase
    {
        public List<string> task_no_list;
        public string task_no = "";
        public string session_id = "";
    }

    //===================================================================
    public class RequestAIPriceC
    {
        public int type;
        public int? duration;
        public string resolution;
    }
    public class ResultAIPriceC
    {
        public int diamond;
        public int power;
        public int type;
    }

    //==========================================================
    public class RequestAIModelCreateC
    {
        public string session_id;
        public int task_type;
        public string front_image;
        public string left_image;
        public string right_image;
        public string back_image;
        public string top_image;
        public string bottom_image;
        public string left_front_image;
        public string right_front_image;
        public int face_count;  //- face_count： 模型面数。600000 – 1500000整数
        public int enable_pbr;  //启用PBR材质；1:启用；其他数值：关闭
        public string generate_type; //- generate_type： Normal:正常模式生成带规定尺寸的模型Geometry:几何模式无材质光照生成模型Sketch:草图模式生成模型
    }
    //============================================================
    public class RequestAIVideoCreateC
    {
        public string session_id = "";   // 对话ID
        public int task_type = 1;   //1文生视频，2图生视频，3首尾帧生视频
        public string prompt = "";
        public string prompt_title = "";
        public string first_frame = "";
        public string last_frame = "";
        public string duration = "";   //视频时长
        public string resolution = "";   //视频分辨率
        public string image_task_id = "";  // 图片Id
    }
    public class ResultAIVideoCreateC
    {
        public string session_id = "";
        public string task_no = "";
    }
}
