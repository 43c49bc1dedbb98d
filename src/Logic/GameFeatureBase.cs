/*
 * Runs the per-player "science" upgrades. ApplyScience looks up the science record by ID, resolves
 * its script name to a subclass through reflection, caches one shared instance per name and calls
 * DoApply or DoApplyByParam. The ApplyOnTrigger overloads do this for every science a player has
 * chosen. Each subclass decides from the current trigger time whether to act.
 */
using System;
using System.Collections.Generic;

namespace Logic
{
    public abstract class GameFeatureBase
    {
        protected GameFeatureBase()
        {
        }

        /// <summary>
        /// One instance per script name, shared by all players and calls; subclasses should keep no
        /// per-call state in fields.
        /// </summary>
        private static Dictionary<string, GameFeatureBase> ms_kGameFeatures = new Dictionary<string, GameFeatureBase>();
        abstract public void DoApply(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType);
        abstract public void DoApplyByParam(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType, object iParam);

        protected static GameFeatureBase GetGameFeature(string kGameFeatureName)
        {
            GameFeatureBase kFeature = null;
            if (!ms_kGameFeatures.TryGetValue(kGameFeatureName, out kFeature))
            {
                // Type.GetType with a plain name searches only the calling assembly and the core
                // library, so sScriptName must include the namespace. If it does not resolve,
                // nothing is cached, so the lookup repeats on every call and returns null.
                Type kType = Type.GetType(kGameFeatureName);
                if (kType != null)
                {
                    // Needs a public parameterless constructor; a type that is not a
                    // GameFeatureBase makes the cast throw.
                    kFeature = (GameFeatureBase)Activator.CreateInstance(kType);
                    ms_kGameFeatures.Add(kGameFeatureName, kFeature);
                }
            }
            return kFeature;
        }

        public static void ApplyScience(int iPlayerIndex, int uScienceID, BeBuffActTimeType eCurType, UnitScienceType eScienceType)
        {
            Table.UnitScience kScienceRes = StaticData.KUnitScience.Get(uScienceID);
            if (kScienceRes == null)
            {
                return;
            }

            GameFeatureBase kFeature = GetGameFeature(kScienceRes.sScriptName);
            if (kFeature == null)
            {
                return;
            }

            //调用子类功能
            kFeature.DoApply(iPlayerIndex, kScienceRes, eCurType, eScienceType);
        }

        public static void ApplyScience(int iPlayerIndex, int uScienceID, BeBuffActTimeType eCurType, UnitScienceType eScienceType, object iParam)
        {
            Table.UnitScience kScienceRes = StaticData.KUnitScience.Get(uScienceID);
            if (kScienceRes == null)
            {
                return;
            }

            GameFeatureBase kFeature = GetGameFeature(kScienceRes.sScriptName);
            if (kFeature == null)
            {
                return;
            }

            //调用子类功能
            kFeature.DoApplyByParam(iPlayerIndex, kScienceRes, eCurType, eScienceType, iParam);
        }

        public static void ApplyOnTrigger(int iPlayerIndex, BePlayerData kPlayerData, BeBuffActTimeType eBeBuffActTimeType, UnitScienceType eUnitScienceType, object iParam)
        {
            // Every chosen science is offered the same trigger; each feature filters by its own
            // timing.
            foreach (Int32 iKeyScienceID in kPlayerData.kUnitScienceChosen.Keys)
            {
                ApplyScience(iPlayerIndex, iKeyScienceID, eBeBuffActTimeType, eUnitScienceType, iParam);
            }
        }

        public static void ApplyOnTrigger(int iPlayerIndex, BePlayerData kPlayerData, BeBuffActTimeType eBeBuffActTimeType, UnitScienceType eUnitScienceType)
        {
            foreach (Int32 iKeyScienceID in kPlayerData.kUnitScienceChosen.Keys)
            {
                ApplyScience(iPlayerIndex, iKeyScienceID, eBeBuffActTimeType, eUnitScienceType);
            }
        }
    }
}
