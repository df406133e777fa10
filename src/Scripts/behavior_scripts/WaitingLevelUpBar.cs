/*
 * Runs one breakthrough attempt each time this panel is enabled. It first shows flavour text for
 * the Person singleton's current fieldIndex, then rolls against the chance of reaching the next
 * index. On success it advances fieldIndex, reloads stats from the per-index tables on Person,
 * logs the event and updates the MemoryData records. On failure it cuts fieldCurrent and genJi,
 * logs the event and counts failures. Either way PersonController refreshes the display.
 * ConcealSuccessAndFailureImage hides the result, locks the button and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WaitingLevelUpBar : MonoBehaviour {

    public Slider GenJiBar;

    public GameObject LevelupSuccess;

    public GameObject LevelupFailure;

    public Button  FieldLevelUpButton;

    public Text LevelUpText;

    public Text LevelUpProbability;

    public Text WaysToAddProbability;

    /// <summary>
    /// The description is shown before the roll, so it reflects the index held before any
    /// increment.
    /// </summary>
    void OnEnable(){
        ShowLevelUpDescByField();
        print("goal");
        CalculateIfLevelUpSucceed();
    }

    string[] LevelUpDesc = {"丹田涌入一股热流，气压逐渐增大。灵气越积越多，一阵鼓胀之感传来，似乎有壁障裂开的声音......",
        "丹田内部灵气的纯度越来越高，随着灵气从四肢百骸汇入，隐隐有掌控不住的趋势，中央的灵气开始旋转，似乎要结成气旋了......",
        "经脉中的灵气不断汇入丹田，气旋逐渐凝实......",
        "经脉中的灵气不断汇入丹田，气旋逐渐凝实，似乎有演化成球体的趋势......",
        "气旋的中心位置愈发凝练，随着灵气运转了一个个大周天，气旋的旋转速度开始慢了下来，隐约可见一个圆球状的物体，金丹似乎近在眼前......",
        "金丹的形状开始发生变化，凹凸逐渐明显，慢慢显露出一个婴孩的形状......",
        "元婴逐渐壮大，容貌和我的相似纯度越来越高，逐渐化出人形......",
        "元婴中的先天之气差不多完全转化成后天之气，元婴分身的眼睛似乎将要张开......",
        "神念化身愈发亲和，开始能部分和本体融合......"
    };

    /// <summary>
    /// Maps ranges of fieldIndex to the nine texts. For example, 11 gives entry 1, 12–14 give entry
    /// 2, and 27 or above gives entry 8.
    /// </summary>
    void ShowLevelUpDescByField(){
        int localIndex = Person.GetInstance().fieldIndex;
        
        if(localIndex < 11){
            LevelUpText.text = LevelUpDesc[0];
        }
        else if(localIndex == 11){
            LevelUpText.text = LevelUpDesc[1];
        }
        else if(localIndex < 15){
            LevelUpText.text = LevelUpDesc[2];
        }
        else if(localIndex == 15){
            LevelUpText.text = LevelUpDesc[3];
        }
        else if(localIndex < 19){
            LevelUpText.text = LevelUpDesc[4];
        }
        else if(localIndex == 19){
            LevelUpText.text = LevelUpDesc[5];
        }
        else if(localIndex < 23){
            LevelUpText.text = LevelUpDesc[6];
        }
        else if(localIndex == 23){
            LevelUpText.text = LevelUpDesc[7];
        }else if(localIndex < 27){
            LevelUpText.text = LevelUpDesc[8];
        }else if(localIndex >= 27){
            LevelUpText.text = LevelUpDesc[8];
        }

    }

    void CalculateIfLevelUpSucceed(){
        // The float roll is truncated to an integer between 0 and 100.
        int random100 = (int)Random.Range(0f, 100f);
        Person personInstance = Person.GetInstance();
        // The entry at fieldIndex + 1 is the chance of reaching the next index. With a value of
        // 30, rolls 0–29 succeed.
        if (random100 < personInstance.probabilityArr[personInstance.fieldIndex + 1])
        {
            personInstance.fieldIndex++;
            personInstance.fieldMax = personInstance.fieldMaxArr[personInstance.fieldIndex];
  
            // This runs after the increment, so the panel now shows the chance for the following
            // breakthrough.
            LevelUpProbability.text = personInstance.probabilityArr[personInstance.fieldIndex + 1].ToString();
            // Indices 12, 16 and so on up to 40 multiply fieldCurrent by 1.4, and the rest by 1.1,
            // truncated. For example, 1000 becomes 1400 or 1100.
            switch(personInstance.fieldIndex){
                case 12:
                case 16:
                case 20:
                case 24:
                case 28:
                case 32:
                case 36:
                case 40:
                    personInstance.fieldCurrent = (int)(personInstance.fieldCurrent * 1.4);
                    break;
                default:
                    personInstance.fieldCurrent = (int)(personInstance.fieldCurrent * 1.1);
                    break;
            }
            personInstance.maxAge = personInstance.ageMaxArr[personInstance.fieldIndex];

            // Speed grows by the gap between adjacent table entries instead of being overwritten,
            // so any amount already added on top of the table value is kept.
            int localCultivateSpeedInc = personInstance.cultivationSpeedArr[personInstance.fieldIndex] - personInstance.cultivationSpeedArr[personInstance.fieldIndex - 1];
            personInstance.cultivationSpeed += localCultivateSpeedInc;

            personInstance.tipo = personInstance.tipoMaxArr[personInstance.fieldIndex];

            int localShenHunBeforeLevelup = personInstance.shenhun;
            personInstance.shenhun = personInstance.shenhunMaxArr[personInstance.fieldIndex];
            personInstance.shenshi = (int)(personInstance.shenhun * personInstance.shenhunPercent);
            // shenshiLeft grows only by the newly gained shenhun share. For example, a rise from
            // 100 to 150 at 0.5 adds 25.
            personInstance.shenshiLeft += (int)((personInstance.shenhun - localShenHunBeforeLevelup) * personInstance.shenhunPercent);

            LevelupSuccess.SetActive(true);
            WaysToAddProbability.gameObject.SetActive(false);

            PersonController.instance.ShowFieldsOnLoad();

            MemoryData mDataSuccess = MemoryData.GetInstance();
            List<string> memoryList = mDataSuccess.memoryList;
            int rank = MemoryData.GetInstance().rank;
            // Appends a timestamped line to the memory entry at the current rank.
            memoryList[rank] = memoryList[rank] + TimeController.instance.TranslateNumToTimeText(personInstance.currentTime) + 
                "，经过一番苦修，突破" + personInstance.fieldTextArr[personInstance.fieldIndex] + "成功。\n\r";
     
            if (personInstance.fieldIndex > mDataSuccess.highestField)
            {

                mDataSuccess.highestField = personInstance.fieldIndex;
            }
            // A success ends the streak of consecutive failures.
            mDataSuccess.thisContinueTuPoFailTimes = 0;
            // These flags are set only while the failure total counted below is still zero.
            if(personInstance.fieldIndex >= 20 && mDataSuccess.thisTuPoFailTimes == 0){
                mDataSuccess.ifBuBuWeiYing = true;
            }
            if(personInstance.fieldIndex >= 24 && mDataSuccess.thisTuPoFailTimes == 0){
                mDataSuccess.ifTianXuanZhiRen = true;
            }
        }
        else
        {
            // Progress falls back to the previous index's maximum.
            personInstance.fieldCurrent = personInstance.fieldMaxArr[personInstance.fieldIndex-1];
            personInstance.genJi = personInstance.genJi - 5;
            if(personInstance.genJi < 40){
                personInstance.genJi = 40;
            }
            // genJi is already clamped to 40 or more, so the bar shows genJi itself.
            GenJiBar.value = (personInstance.genJi > 40) ? personInstance.genJi : 40;


            LevelupFailure.SetActive(true);

            PersonController.instance.ShowFieldsOnLoad();
            MemoryData mDataFail = MemoryData.GetInstance();
            List<string> memoryList = mDataFail.memoryList;
            int rank = MemoryData.GetInstance().rank;
            // Names the target level at fieldIndex + 1, since no increment happened.
            memoryList[rank] = memoryList[rank]  + TimeController.instance.TranslateNumToTimeText(personInstance.currentTime) +
                "，突破" + personInstance.fieldTextArr[personInstance.fieldIndex+1] + "失败，修为大减，根基亦损。仙路漫漫，虽九死其尤未悔。\n\r";
          
            mDataFail.thisContinueTuPoFailTimes += 1;
            // Keeps the longest consecutive failure streak.
            if(mDataFail.thisContinueTuPoFailTimes > mDataFail.maxContinueTuPoFailTimes){
                mDataFail.maxContinueTuPoFailTimes = mDataFail.thisContinueTuPoFailTimes;
            }
            mDataFail.thisTuPoFailTimes += 1;
        }
    }


    /// <summary>
    /// Clears both result panels and disables the level-up button before saving, so the saved state
    /// includes the attempt's outcome.
    /// </summary>
    public void ConcealSuccessAndFailureImage()
    {
        LevelupSuccess.SetActive(false);
        LevelupFailure.SetActive(false);
        FieldLevelUpButton.interactable = false;
        GameSaveManager.instance.SaveGame();
    }

    
}
