/*
 * Base for a spell button's behaviour: it holds the button and cancel-button objects, the skill
 * scope and the sound settings. It declares virtual hooks for press, cancel, enable, per-frame
 * use, state and scene-drag flags; by default they do nothing, report a normal state and allow
 * drag. Initialization reads the scope from the static magic and skill tables, so it must run
 * before IDis is used as a radius. Subclasses use two shared helpers while aiming: ScCameraDrag
 * scrolls the camera when the pointer nears a screen edge, and InMap tells whether the pointer
 * lies over the navigation mesh.
 */
using System;
using UnityEngine;
using Logic;
using ClientUI;
using static Logic.BeMain;
using DG.Tweening;

namespace ClientUI
{
    public class MgicalRealization
    {

        private GameObject goGameObject;

        public GameObject GoGameObject
        {
            get { return goGameObject; }
            set
            {
                goGameObject = value;
            }
        }

        private GameObject goCancelButton;

        public GameObject GoCancelButton
        {
            get { return goCancelButton; }
            set
            {
                goCancelButton = value;
            }
        }

        /// <summary>
        /// Filled by Initialization; MagicalID4 adds a unit's collision size to it to get the hit
        /// radius, in the same scaled units as unit positions (ring coordinates times 100).
        /// </summary>
        private int iDis;
        public int IDis { get { return iDis; } set { iDis = value; } }

        private float fSpeed = 0.5F;

        private AudioSource m_SkillSource;
        protected string m_AudioName;
        protected int m_SkillSounNum;
        /// <summary>
        /// Pixel margin from each screen edge inside which ScCameraDrag scrolls the camera.
        /// </summary>
        private int iDistance = 80;
        public int IDistance
        {
            get { return iDistance; }
            set { iDistance = value; }
        }

        public AudioSource SkillSource
        {
            get { return m_SkillSource; }
            set { m_SkillSource = value; }
        }

        public string SkillAudioName
        {
            set { m_AudioName = value; }
        }
        public int SkillSoundNum
        {
            set { m_SkillSounNum = value; }
        }

        public void Initialization(PlayerMagicData kMagicID)
        {
            // The magic's ID and level pick the magic table row, whose skill ID then selects the
            // skill row that holds the scope.
            int iSkillID = StaticData.KMagicalTableInfo.Get(kMagicID.uMagicID, kMagicID.iLevel).iMagicskill;
            iDis = StaticData.KSkillTableInfo.Get(iSkillID).iSkillScope;
        }

        public virtual void Update() { }

        public void PlayMagicSkillSound()
        {
            // The integer Range upper bound is exclusive, so this yields 1 to m_SkillSounNum; with
            // 3 sounds it may build m_AudioName + "2".
            int iSoundsrand = UnityEngine.Random.Range(1, m_SkillSounNum + 1);
            string strFullAudioName = m_AudioName + iSoundsrand;
            MagicSoundPlayer.PlaySound(this, strFullAudioName, MagicSoundPlayer.SoundType.MagicSkill, 0f);
        }

        public virtual void OnPress(bool bPress)
        {
        }

        // 施法按钮开关
        public virtual void SetMagicEnabled(bool bEnabled)
        {
        }

        // 施放法术，阶段更新
        public virtual void UseMagic()
        {
        }

        //返回当前法术状态
        public virtual Enum_MagicState MagicUsingState{
            get{
                return Enum_MagicState.Enum_Normal;
            }
            set{
            }
        }

        public virtual void CancelClick(){
        }

        public virtual void CancelPress(){
        }

        public virtual bool GetScenceDragEnabled
        {
            get{
                return true;
            }
            set{
            }
        }

        public void ScCameraDrag()
        {
            // The four checks are independent, so in a corner both axes move; with the default
            // margin of 80, a pointer at x = 50 moves the camera by -0.5 on x on each call.
            float fScDis = 0.5F;

            if (Input.mousePosition.x < IDistance)
            {
                CameraManager.Instance.ScCameraMove(-fScDis, 0);
            }
            if (Input.mousePosition.x > Screen.width - IDistance)
            {
                CameraManager.Instance.ScCameraMove(fScDis, 0);
            }
            if (Input.mousePosition.y < IDistance)
            {
                CameraManager.Instance.ScCameraMove(0, -fScDis);
            }
            if (Input.mousePosition.y > Screen.height - IDistance)
            {
                CameraManager.Instance.ScCameraMove(0, fScDis);
            }
        }

        // 用来限定当前输入在地图范围之内
        protected bool InMap()
        {
            if (Camera.main == null)
            {
                return false;
            }

            RaycastHit hitInfo;
            Vector3 position = new Vector3(0,0,0);
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Casts up to 100 units against layer mask 1 (layer 0 only) and collects every hit.
            RaycastHit[] hits = Physics.RaycastAll(ray, 100, 1);

            for (int i = 0; i < hits.Length; i++)
            {
                // Takes the first hit without an AnimationControl, so units standing in the way do
                // not stop the ground point from being found.
                if (hits[i].transform.GetComponent<AnimationControl>() == null)
                {
                    hitInfo = hits[i];
                    position.x = ray.GetPoint(hitInfo.distance).x;
                    position.y = 0.5f;
                    position.z = ray.GetPoint(hitInfo.distance).z;
					break;
                }
            }

            // With no usable hit, position stays at the origin and that point is tested instead;
            // the result is true when a navmesh point lies within 2 units.
            NavMeshHit navMesh;
            bool bMapIntersect = NavMesh.SamplePosition(position, out navMesh, 2, NavMesh.AllAreas);

            return bMapIntersect;
        }
    }
}
