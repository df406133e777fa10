/*
 * Handles the bottom menu tabs and the settings, save notice, help and time-help panels through
 * one static instance. Each Select method hides the map title, and the sect, person, storage and
 * cultivation tabs also ask that tab's controller singleton to refresh before the tab shows; the
 * world tab turns the title back on. Those controllers' instance fields must already be set when a
 * button is pressed, or the call fails on null. The toggle methods flip a panel's activeSelf, and
 * each ShowStrategy method sets its help page active exactly when the flag is true.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BottomMenu : MonoBehaviour {
	public static BottomMenu instance;
	//各个界面

	public GameObject panelWorld;	//世界界面
    public GameObject MapTitle;
	public GameObject panelSect;	//宗门界面
    public GameObject NotInSectWarning;
	public GameObject panelPerson;	//人物界面
	public GameObject panelStorage; //储物界面
	public GameObject panelCultivation;	//修炼界面

    public GameObject settingPanel;
    public GameObject SaveSuccess;

    //帮助界面
    public GameObject strategyPanel;
    public GameObject strategyGeneral;
    public GameObject strategyFight;
    public GameObject strategyExplain;
    public GameObject strategyDebug;

	// 游戏时间介绍界面
	public GameObject TimeHelpButton;
	
	/// <summary>
	/// Keeps the first instance. A later copy destroys only this component, not its GameObject, and
	/// returns before it can overwrite instance.
	/// </summary>
	void Awake () {
        //唯一实例化
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
	}
    

	//底部菜单按钮各种监听方法
	public void SelectWorld () {
        MapTitle.SetActive(true);
	}
	
	public void SelectSect () {
		MapTitle.SetActive(false);
		SectController.instance.CalculateSectCompetitionCount();
        SectController.instance.OpenLevelUpRewardPanel();
        // The exact, case-sensitive string comparison shows the warning for every location whose
        // name is not 玄天宗.
        if (WorldController.instance.currentLocation.name.Equals("玄天宗")) {
            NotInSectWarning.SetActive(false);
        } else {
            NotInSectWarning.SetActive(true);
        }
	}
	
	public void SelectPerson () {
        MapTitle.SetActive(false);
		PersonController.instance.PreparePersonAttributeData();
		PersonController.instance.ShowFieldsOnLoad();
	}

	public void SelectStorage () {
        MapTitle.SetActive(false);
		// Reopens storage on the category last chosen, which is held in the static ChoosedVariety
		// and so survives between openings.
		ItemController.instance.RefreshNewItem(ItemController.ChoosedVariety);
	 }

	public void SelectCultivation () {
        MapTitle.SetActive(false);
		PersonController.instance.ShowFieldsOnLoad();
        CultivationController.instance.ShowGenJiAndLevelUpProbability();
	}

	public void SelectExpand () {
        MapTitle.SetActive(false);
	}

    public void ClickSettingButton() {
        settingPanel.SetActive(!settingPanel.activeSelf);
    }

    public void ShowSaveSuccess() {
        SaveSuccess.SetActive(true);
    }

    public void ClickStrategyButton() {
        strategyPanel.SetActive(!strategyPanel.activeSelf);
    }

	//关闭/打开时间说明
	public void ClickTimeHelpButton() {
		TimeHelpButton.SetActive(!TimeHelpButton.activeSelf);
	}

    /// <summary>
    /// Has the same effect as SetActive(bol), so it can be bound to a bool event.
    /// </summary>
    public void ShowStrategyGeneral(bool bol) {
        if (bol) {
            strategyGeneral.SetActive(true);
        } else {
            strategyGeneral.SetActive(false);
        }
    }

    public void ShowStrategyFight(bool bol) {
        if (bol) {
            strategyFight.SetActive(true);
        } else {
            strategyFight.SetActive(false);
        }
    }

    public void ShowStrategyExplain(bool bol) {
        if (bol) {
            strategyExplain.SetActive(true);
        } else {
            strategyExplain.SetActive(false);
        }
    }

    public void ShowStrategyDebug(bool bol) {
        if (bol) {
            strategyDebug.SetActive(true);
        } else {
            strategyDebug.SetActive(false);
        }
    }
}
