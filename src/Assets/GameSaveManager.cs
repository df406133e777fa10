/*
 * Saves the game's singleton data objects as JSON files under the persistent data path, loads them
 * back, and handles a few menu actions. SaveGame runs on pause, on focus loss and on quit, and
 * returns without writing unless its checks pass. It writes three per-run files into game_SaveData
 * and one memory file into game_PermanentData. LoadGame reads the three per-run files back and
 * then refreshes the person fields and the top time display, while LoadMemoryData reads only the
 * permanent file. DeleteSaveFile removes only the per-run folder, so the memory data outlives a
 * deleted save.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
public class GameSaveManager : MonoBehaviour
{
    public GameObject storyPanel;
    public GameObject storyPanel2;
    public GameObject MainMenu;
    /// <summary>
    /// Static handle set by the first component to wake; any later copy removes itself in Awake.
    /// </summary>
    public static GameSaveManager instance;
    public Button ContinueGameButton;

    private void Awake()
    {
        if (instance!=null)
        {
            // Destroy(this) removes only this component and leaves its GameObject in place.
            Destroy(this);
            return;
        }
        instance = this;
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveGame();
        }
    }

    private void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            SaveGame();
        }
    }

    private void OnApplicationQuit()
    {
        SaveGame();
    }

    public void DeleteSaveFile()
    {
        if (Directory.Exists(Application.persistentDataPath + "/game_SaveData"))
        {
            DirectoryInfo RootInfo = new DirectoryInfo(Application.persistentDataPath + "/game_SaveData");
            RootInfo.Delete(true);
        }
    }

    public void SaveGame()
    {
        // Nothing is written once the enemy data reports game over, so the save files keep
        // whatever the last earlier save wrote.
        if (EnemyData.GetInstance().gameOver == true)
        {
            return;
        }
        if (Person.GetInstance().personName == null ||
            Person.GetInstance().personName.Equals("") == true)
        {
            return;
        }
        // Both field checks must pass: for example, fieldIndex 2 or fieldCurrent 0 returns here
        // without touching any file.
        if (Person.GetInstance().fieldIndex < 3 ||
            Person.GetInstance().fieldCurrent <= 0)
        {
            return;
        }
        //创建目录，如果没有的话
        //根据游戏对象数据的类型，取得它的持久化数据的路径
        //根据路径创建一个文件流对象
        //把游戏对象的数据序列化为JSON，用二进制写入器写入到文件流对象中，也就是写入到文件中
        //关闭文件流对象
        if (!Directory.Exists(Application.persistentDataPath + "/game_SaveData"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/game_SaveData");
            Debug.Log(Application.persistentDataPath);
        }
        print("save: " + Person.GetInstance().fieldCurrent);

        // File.Create truncates an existing file, so each save replaces the previous one.
        // BinaryWriter.Write(string) stores a length prefix before the UTF-8 text, which is why
        // loading must use BinaryReader.ReadString rather than reading the file as plain text.
        using (FileStream file = File.Create(string.Format("{0}/game_SaveData/person_save.txt",
            Application.persistentDataPath)))
        {
            string str = JsonConvert.SerializeObject(Person.GetInstance());
            Debug.Log("person: " + str);
            BinaryWriter writer = new BinaryWriter(file);
            writer.Write(str);
            writer.Flush();
            file.Close();
        }

        using (FileStream file = File.Create(string.Format("{0}/game_SaveData/enemyData_save.txt",
            Application.persistentDataPath)))
        {
            string str = JsonConvert.SerializeObject(EnemyData.GetInstance());
            Debug.Log("enemyData: " + str);
            BinaryWriter writer = new BinaryWriter(file);
            writer.Write(str);
            writer.Flush();
            file.Close();
        }

        using (FileStream file = File.Create(string.Format("{0}/game_SaveData/eventData_save.txt",
            Application.persistentDataPath)))
        {
            string str = JsonConvert.SerializeObject(EventData.GetInstance());
            Debug.Log("eventData: " + str);
            BinaryWriter writer = new BinaryWriter(file);
            writer.Write(str);
            writer.Flush();
            file.Close();
        }

        //存储永久数据
        if (!Directory.Exists(Application.persistentDataPath + "/game_PermanentData"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/game_PermanentData");
        }
        using (FileStream file = File.Create(string.Format("{0}/game_PermanentData/memoryData_save.txt",
            Application.persistentDataPath)))
        {
            string str = JsonConvert.SerializeObject(MemoryData.GetInstance());
            Debug.Log("memoryData: " + str);
            BinaryWriter writer = new BinaryWriter(file);
            writer.Write(str);
            writer.Flush();
            file.Close();
        }
    }

    public void LoadGame()
    {
        // Only the folder is checked here. File.Open with FileMode.Open throws if any of the three
        // files is missing, and the files read before it stay applied.
        if (Directory.Exists(Application.persistentDataPath + "/game_SaveData"))
        {
            using (FileStream file = File.Open(Application.persistentDataPath + "/game_SaveData/person_save.txt",
            FileMode.Open))
            {
                // The deserialized object is passed to ChangeInstance on the current singleton
                // rather than being assigned to a new reference.
                Person.GetInstance().ChangeInstance(
                    (Person)JsonConvert.DeserializeObject(new BinaryReader(file).ReadString(), typeof(Person)));
                file.Close();
            }

            using (FileStream file = File.Open(Application.persistentDataPath + "/game_SaveData/enemyData_save.txt",
            FileMode.Open))
            {
                EnemyData.GetInstance().ChangeInstance(
                    (EnemyData)JsonConvert.DeserializeObject(new BinaryReader(file).ReadString(), typeof(EnemyData)));
                file.Close();
            }

            using (FileStream file = File.Open(Application.persistentDataPath + "/game_SaveData/eventData_save.txt",
            FileMode.Open))
            {
                EventData.GetInstance().ChangeInstance(
                    (EventData)JsonConvert.DeserializeObject(new BinaryReader(file).ReadString(), typeof(EventData)));
                file.Close();
            }

            // The UI refresh runs after all three files are read, so it shows the restored values.
            PersonController.instance.ShowFieldsOnLoad();
            TimeController.instance.UpdateTopTime(0);
            print("读取存档成功！");
        }
    }

    public void LoadMemoryData()
    {
        // Unlike LoadGame, there is no folder check, so this throws if no save has yet written the
        // memory file.
        using (FileStream file = File.Open(Application.persistentDataPath + "/game_PermanentData/memoryData_save.txt",
        FileMode.Open))
        {
            MemoryData.GetInstance().ChangeInstance(
                (MemoryData)JsonConvert.DeserializeObject(new BinaryReader(file).ReadString(), typeof(MemoryData)));
            file.Close();
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Returns to the opening menu state: both story panels are shown with their text cleared, the
    /// name input is hidden, and the main menu is shown.
    /// </summary>
    public void ReturnMainMenu()
    {
        storyPanel.SetActive(true);
        storyPanel2.SetActive(true);
        storyPanel.transform.Find("StoryText").GetComponent<Text>().text = "";
        storyPanel2.transform.Find("StoryText2").GetComponent<Text>().text = "";
        storyPanel.transform.Find("InputName").gameObject.SetActive(false);
        MainMenu.SetActive(true);
    }
}
