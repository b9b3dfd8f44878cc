using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the program's stages in the order of EStage: StartUp reads the saved settings,
/// VersionUpdate has nothing to fetch here, Login, Loading and Main each open their view.
/// </summary>
public class StageMgr : MonoBehaviour
{
    public static StageMgr Instance
    {
        get;
        private set;
    }

    public EStage currentStage = EStage.None;

    private Dictionary<EStage, IStage> stages = new Dictionary<EStage, IStage>();

    void Awake()
    {
        Instance = this;
        foreach (IStage stage in new IStage[] {
            new StageStartUp(),
            new StageVersionUpdate(),
            new StageView(EStage.Login, "LoginView"),
            new StageView(EStage.Loading, "LoadView"),
            new StageView(EStage.Main, "HomePageView") })
        {
            stages.Add(stage.Stage(), stage);
        }
    }

    void Update()
    {
        if (stages.ContainsKey(currentStage))
        {
            stages[currentStage].OnStay();
        }
    }

    public void ChangeStage(EStage stage)
    {
        if (stages.ContainsKey(currentStage))
        {
            stages[currentStage].OnExit();
        }
        Debug.Log("Stage: " + currentStage + " -> " + stage);
        currentStage = stage;
        if (stages.ContainsKey(stage))
        {
            stages[stage].OnEnter();
        }
    }

    /// <summary>
    /// Moves on to the stage after the current one; Main is the last.
    /// </summary>
    public void ChangeNextStage()
    {
        if (currentStage + 1 < EStage.Exit)
        {
            ChangeStage(currentStage + 1);
        }
    }

    private class StageStartUp : IStage
    {
        public EStage Stage()
        {
            return EStage.StartUp;
        }

        public void OnEnter()
        {
            ConfigDataManger.Instance.InitSystemConfig();
            Instance.ChangeNextStage();
        }

        public void OnStay()
        {
        }

        public void OnExit()
        {
        }
    }

    private class StageVersionUpdate : IStage
    {
        public EStage Stage()
        {
            return EStage.VersionUpdate;
        }

        public void OnEnter()
        {
            Instance.ChangeNextStage();
        }

        public void OnStay()
        {
        }

        public void OnExit()
        {
        }
    }

    /// <summary>
    /// A stage that is its view: entering opens it and leaving closes it.
    /// </summary>
    private class StageView : IStage
    {
        private EStage stage;
        private string viewName;

        public StageView(EStage stage, string viewName)
        {
            this.stage = stage;
            this.viewName = viewName;
        }

        public EStage Stage()
        {
            return stage;
        }

        public void OnEnter()
        {
            UIMgr.Instance.Open(viewName);
            // Main sets the material map up for the signed-in user, as each return home does
            // (App.ExitModelShow), so the settings and editors opened first find its finishes.
            if (stage == EStage.Main)
            {
                MaterialManager.Instance.Init(!ConfigDataManger.Instance.isAlreadyLogin);
            }
        }

        public void OnStay()
        {
        }

        public void OnExit()
        {
            UIMgr.Instance.Close(viewName);
        }
    }
}
