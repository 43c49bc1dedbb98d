/*
 * Lists the end-of-game actions a UI implements: over, surrender, replay, continue and next level.
 */
using UnityEngine;

public interface  UIBaseInterface  {


    void DoGameOver(bool bReturnLevelChooseUI = true);

    void DoGameSurrender(bool bChangeToLogin = false);

    void DoPlayAgain();

    void DoGameContinue();

    void DoEnterNextLevel();
}
