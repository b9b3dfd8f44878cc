/*
 * Serves as the base for custom plane pieces that carry a CRoundData, exposing its corner lines,
 * edge bar and two lights through thin wrappers. Each wrapper first checks round for null. If it
 * is null, the wrapper does nothing or returns a neutral result: false, null, an empty string, a
 * none or default enum value, or the default the caller passed in. Subclasses fill round in their
 * Create methods, and ChangeLineType is the only virtual member, which they override to accept
 * their own line-type range.
 */
using Data.Common;
using UnityEngine;

namespace Data.House.Client
{
    public class CPlaneCustomRound : DBase
    {
        /// <summary>
        /// Holds the state that every wrapper below shares; when it is null the plane has no corner
        /// lines, edge bar or lights, and every query reports that absence.
        /// </summary>
        public CRoundData round;

        public CPlaneCustomRound() { }

        /// <summary>
        /// Returns false both when there is no round data and when the round reports none, so a
        /// false result does not tell the two cases apart.
        /// </summary>
        public bool CheckYinJiao()
        {
            if (round == null) return false;

            return round.CheckYinJiao();
        }

        public bool CheckYangJiao()
        {
            if (round == null) return false;

            return round.CheckYangJiao();
        }

        public bool CheckHaveLightWith()
        {
            if (round == null) return false;

            return round.CheckHaveLightWith();
        }

        public bool CheckEdgebar()
        {
            if (round == null) return false;

            return round.CheckEdgebar();
        }

        public bool CheckHaveCustomLightEdgeBar()
        {
            if (round == null) return false;

            return round.CheckHaveCustomLightEdgeBar();
        }

        /// <summary>
        /// Returns null either when there is no round data or when the round finds nothing, so
        /// callers must null-check the CHornyLine before using it.
        /// </summary>
        public CHornyLine FindYinJiao()
        {
            if (round == null) return null;

            return round.FindYinJiao();
        }

        public CHornyLine FindYangJiao()
        {
            if (round == null) return null;

            return round.FindYangJiao();
        }

        public CEdgeBar FindCEdgeBar()
        {
            if (round == null) return null;

            return round.FindCEdgeBar();
        }

        public void DeleteYinJX()
        {
            if (round == null) return;
            round.DeleteYinJX();
        }
        
        public void DeleteYangJX()
        {
            if(round == null) return;
            round.DeleteYangJX();
        }
        
        /// <summary>
        /// Calls the parameterless SetLightWith on the round, which is the same call that
        /// SetLightWith() below makes.
        /// </summary>
        public void DeleteLightWith()
        {
            if(round == null) return;
            round.SetLightWith();
        }

        public void AddYinJX()
        {
            if(round == null) return;
            round.AddYinJX();
        }

        public void AddYangJX()
        {
            if(round == null) return;
            round.AddYangJX();
        }

        /// <summary>
        /// Forwards the same three values as SetLightWith(string, int, int), so both names reach
        /// one round method.
        /// </summary>
        public void AddLightWith(string _color,  int _intensity,  int _range)
        {
            
            if(round == null) return;
            round.SetLightWith(_color,_intensity,_range);        
        }

        public void ChangeYinJiaoWidth(int v)
        {
            if(round == null) return;
            round.ChangeYinJiaoWidth(v);
        }
        
        public void ChangeYangJiaoWidth(int v)
        {
            if(round == null) return;
            round.ChangeYangJiaoWidth(v);
        }
        
        public void ChangeYinJiaoHeight(int v)
        {
            if(round == null) return;
            round.ChangeYinJiaoHeight(v);
        }
        
        public void ChangeYangJiaoHeight(int v)
        {
            if(round == null) return;
            round.ChangeYangJiaoHeight(v);
        }

        /// <summary>
        /// Takes the profile enum whose values CEdgeBar.CheckNeedCreateHole inspects.
        /// </summary>
        public void ChangeEdgeBarType(EdgeBarProfileType t)
        {
            if (round == null) return;
            round.ChangeEdgeBarType(t);
        }
        public void ChangeEdgeBarWidth(int v)
        {
            if (round == null) return;
            round.ChangeEdgeBarWidth(v);
        }
        public void ChangeEdgeBarHight(int v)
        {
            if (round == null) return;
            round.ChangeEdgeBarHight(v);
        }
        
        /// <summary>
        /// Does nothing here; CPlaneCustomCloseLine and CPlaneCustomCutLine override it, and each
        /// accepts only its own numeric type range before changing its line.
        /// </summary>
        public virtual void ChangeLineType(EnumLineType t)
        { 
        }
        

        public void SetLightWith(string _color, int _intensity, int _range)
        {
            if(round == null) return;
            round.SetLightWith(_color, _intensity, _range);
        }

        public void SetLightWith()
        {
            if(round == null) return;
            round.SetLightWith();
        }

        public void SetLightWithColor(Color c)
        {
            if(round == null) return;
            round.SetLightWithColor(c);
        }

        public void SetLightWithIntensity(int i)
        {
            if(round == null) return;
            round.SetLightWithIntensity(i);
        }
        
        public void SetLightWithRange(int i)
        {
            if(round == null) return;
            round.SetLightWithRange(i);
        }


        public void SetCustomLightEdgeBar(string _color, int _intensity, int _range)
        {
            if(round == null) return;
            round.SetCustomLightEdgeBar(_color, _intensity, _range);
        }

        /// <summary>
        /// Calls the parameterless overload on the round, as the counterpart of the three-argument
        /// version above.
        /// </summary>
        public void SetCustomLightEdgeBar()
        {
            if(round == null) return;
            round.SetCustomLightEdgeBar();
        }

        public void SetCustomLightEdgeBarColor(Color c)
        {
            if(round == null) return;
            round.SetCustomLightEdgeBarColor(c);
        }

        public void SetCustomLightEdgeBarIntensity(int i)
        {
            if(round == null) return;
            round.SetCustomLightEdgeBarIntensity(i);
        }
        
        public void SetCustomLightEdgeBarRange(int i)
        {
            if(round == null) return;
            round.SetCustomLightEdgeBarRange(i);
        }

        /// <summary>
        /// Falls back to e_default, not none, when there is no round data.
        /// </summary>
        public RoundMeshProfileType GetRoundProfileType()
        {    
            if(round == null) return RoundMeshProfileType.e_default;
            return round.GetRoundProfileType();
        }
        
        public string GetRoundProfileParString()
        {
            if(round == null) return string.Empty;

            return round.GetRoundProfileParString();
        }

        /// <summary>
        /// Unlike the round profile getter, this falls back to none when there is no round data.
        /// </summary>
        public EdgeBarProfileType GetEdgeBarProfileType()
        {
            if (round == null) return EdgeBarProfileType.none;
            return round.GetEdgeBarProfileType();
        }

        public string GetEdgeBarProfileParString()
        {
            if (round == null) return string.Empty;

            return round.GetEdgeBarProfileParString();
        }

        /// <summary>
        /// Returns the caller's default_v unchanged when there is no round data, and otherwise also
        /// passes it on to the round.
        /// </summary>
        public Color GetLightWithColor(Color default_v)
        {
            if(round == null) return default_v;
            return round.GetLightWithColor(default_v);
        }
        public int GetLightWithIntensity(int default_v)
        {
            if(round == null) return default_v;
            return round.GetLightWithIntensity(default_v); 
        }
        public int GetLightWithRange(int default_v)
        {
            if(round == null) return default_v;
            return round.GetLightWithRange(default_v); 
        }

        /// <summary>
        /// Returns the light object itself or null; the Color, intensity and range getters above
        /// avoid the null by taking a default.
        /// </summary>
        public ModelClass.LightZALREREN GetLightWith()
        {
            if(round == null) return null;
            return round.GetLightWith();
        }


        public Color GetCustomLightEdgeBarColor(Color default_v)
        {
            if(round == null) return default_v;
            return round.GetCustomLightEdgeBarColor(default_v);
        }
        public int GetCustomLightEdgeBarIntensity(int default_v)
        {
            if(round == null) return default_v;
            return round.GetCustomLightEdgeBarIntensity(default_v); 
        }
        public int GetCustomLightEdgeBarRange(int default_v)
        {
            if(round == null) return default_v;
            return round.GetCustomLightEdgeBarRange(default_v); 
        }

        /// <summary>
        /// Returns null when there is no round data, and otherwise whatever the round returns,
        /// which may also be null.
        /// </summary>
        public ModelClass.LightZALREREN GetCustomLightEdgeBar()
        {
            if(round == null) return null;
            return round.GetCustomLightEdgeBar();
        }
    }
}
