/*
 * Implements the extended UI interface with empty bodies, so calls that toggle hero, magic, card,
 * assist, science and camera buttons or set magic and build lists have no effect.
 */
using System.Collections.Generic;

namespace Logic
{
    //扩展UI接口空实现
    public class IClientUIInteractiveExNull : IClientUIInteractiveEx
    {
        public void SeGameHeroButtonVisible(bool bVisible)
        {
        }

        public void SeGameMagicButtonVisible(bool bVisible)
        {
        }

        public void SeGameArmCardVisible(bool bVisible)
        {
        }

        public void SeGameAssistVisible(bool bVisible)
        {
        }

        public void SeGameScienceVisible(bool bVisible)
        {
        }

        public void SeGameCameraFollowVisible(bool bVisible)
        {
        }

        public void SeSuperUnitVisible(bool bVisible)
        {
        }

        public void SetGameMaigc(int iMaigID,int iMagicLevel = 1, int iPlayerDex = 0)
        {
        }

        public void SetFinalTurnCamerPo(bool bEn)
        {
        }

        public void SetMagicVisible(bool bShow)
        {
        }

        public void SetUnit()
        {

        }

        /// <summary>
        /// The list argument is neither read nor kept.
        /// </summary>
        public void SetBuildUnit(int icamp, List<int> unitID)
        {

        }

    }
}
