// The host's part for the Login scene: builds the scene's objects and wires them as the Unity
// scene does. Each root is built inactive and switched on at the end, so every Awake sees its
// fields set.
using UnityEngine;

public static class LoginScene
{
    public static void Register()
    {
        // The name must match the level Program loads, since Player maps it to Build.
        Player.RegisterScene("Login", Build);
    }

    public static void Build()
    {
        // Roots from Node start inactive, so nothing under Main wakes until its wiring is done.
        GameObject main = Node("Main", null);
        Main m = main.AddComponent<Main>();
        m.bgmGO = Node("BGM", main);
        // Background music loops, while the sound-effect source waits to be played explicitly.
        m.bgmGO.AddComponent<AudioSource>().loop = true;
        m.asGO = Node("SE", main);
        m.asGO.AddComponent<AudioSource>().playOnAwake = false;

        GameObject music = Node("MusicControl", null);
        MusicControl mc = music.AddComponent<MusicControl>();
        // MusicControl plays through Main's BGM source, so both share one music channel.
        mc.musicSource = m.bgmGO.GetComponent<AudioSource>();
        // Clip returns null when the resource is missing or is not an AudioClip.
        mc.loginBGM = Clip("BGM_Login");
        mc.normalBGM = Clip("BGM_Normal");
        mc.battleBGM = Clip("BGM_Battle");
        mc.winBGM = Clip("BGM_Win");
        mc.loseBGM = Clip("BGM_Lose");
        mc.choubaobaoBGM = Clip("BGM_ChouBaoBao");

        GameObject root = Node("LoginUIRoot", null);
        root.AddComponent<UIRoot>();
        PanelSGLogin login = root.AddComponent<PanelSGLogin>();

        login.goFirst = Node("First", root);
        // The splash fades from 0 to 1 over one second and then sends OnPanelFirstDone to the
        // root, where PanelSGLogin sits. It is built disabled, so it does not play just because
        // its object becomes active.
        TweenAlpha splash = login.goFirst.AddComponent<TweenAlpha>();
        splash.from = 0f;
        splash.to = 1f;
        splash.duration = 1f;
        splash.eventReceiver = root;
        splash.callWhenFinished = "OnPanelFirstDone";
        splash.enabled = false;
        // The splash texture starts hidden.
        login.texFirst = Add<UITexture>(login.goFirst, "TexFirst", false);

        // PanelMain, Notice, the server list, loading and confirm panels all start hidden. Only
        // their active children come up once a panel is shown.
        login.panelMainGo = Node("PanelMain", root, false);
        login.selectServerName = Add<UILabel>(login.panelMainGo, "ServerName");
        login.selectServerPrefixName = Add<UILabel>(login.panelMainGo, "ServerPrefix");
        login.selectServerState = Add<UILabel>(login.panelMainGo, "ServerState");
        login.selectServerStateIcon = Add<UISprite>(login.panelMainGo, "ServerStateIcon");
        // These messages go to the root, where PanelSGLogin receives them by name.
        Button(login.panelMainGo, "ButtonEnterGame", root, "OnClickEnterGame");
        Button(login.panelMainGo, "ButtonSwitchAccount", root, "OnClickSwitchAccount");

        login.noticeGo = Node("Notice", root, false);
        login.notice = Add<UILabel>(login.noticeGo, "LabelNotice");
        login.verNew = Add<UILabel>(login.noticeGo, "LabelVersion");
        login.goNoticeClose = Node("ButtonClose", login.noticeGo);
        // Each close button's HidePopup holds the panel it belongs to.
        login.goNoticeClose.AddComponent<HidePopup>().mainPanel = login.noticeGo;

        GameObject serverList = Node("PanelServerList", root, false);
        PanelServerList psl = serverList.AddComponent<PanelServerList>();
        // Each list is a UIPanel whose object also gets a UIDraggablePanel, and its grid is a
        // child of that object.
        psl.dpSelects = Add<UIPanel>(serverList, "Selects").gameObject.AddComponent<UIDraggablePanel>();
        psl.gridServerSelect = Add<UIGrid>(psl.dpSelects.gameObject, "Grid");
        psl.dpServerInfos = Add<UIPanel>(serverList, "ServerInfos").gameObject.AddComponent<UIDraggablePanel>();
        psl.gridServerInfo = Add<UIGrid>(psl.dpServerInfos.gameObject, "Grid");
        psl.currentLabel = Add<UILabel>(serverList, "LabelCurrent");
        login.goServerListClose = Node("ButtonClose", serverList);
        login.goServerListClose.AddComponent<HidePopup>().mainPanel = serverList;
        // A null target gives a button with only a collider; UIButtonActivate then acts on the
        // server list instead of sending a message.
        GameObject open = Button(login.panelMainGo, "ButtonServerList", null, null);
        UIButtonActivate activate = open.AddComponent<UIButtonActivate>();
        activate.target = serverList;

        // PanelUser is the only panel built active under the root.
        GameObject user = Node("PanelUser", root);
        PanelUser pu = user.AddComponent<PanelUser>();
        login.user = pu;
        pu.tpPos = Add<TweenPosition>(user, "Forms");
        // The user buttons send their messages to the user object, where PanelUser and
        // PanelLoginName sit.
        pu.goBack = Button(user, "ButtonBack", user, "OnClickBack");
        pu.spriteTitle = Add<UISprite>(user, "Title");
        pu.goLoginButtonAuto = Button(user, "ButtonAuto", user, "OnClickLoginAuto");
        pu.goLoginButtonBind = Button(user, "ButtonBind", user, "OnClickLoginBind");
        pu.goLoginButtonLogin = Button(user, "ButtonLogin", user, "OnClickLoginLogin");
        pu.goLoginButtonChangePW = Button(user, "ButtonChangePW", user, "OnClickLoginPassword");
        Button(user, "ButtonRegister", user, "OnClickLoginRegister");
        Button(user, "ButtonRegisterOK", user, "OnClickRegisterRegister");
        Button(user, "ButtonRegisterBind", user, "OnClickRegisterBind");
        Button(user, "ButtonPasswordOK", user, "OnClickPasswordChange");
        pu.ipLoginAccount = Input(user, "LoginAccount");
        pu.ipLoginPassword = Input(user, "LoginPassword");
        pu.cbLoginSelect = Add<UICheckbox>(user, "CheckLoginSelect");
        // Checkboxes report changes as named messages to the same user object.
        pu.cbLoginSelect.eventReceiver = user;
        pu.cbLoginSelect.functionName = "OnClickLoginSelect";
        pu.goAccountListbox = Node("AccountList", user, false);
        pu.gridAccountList = Add<UIGrid>(pu.goAccountListbox, "Grid");
        pu.cbSavePW = Add<UICheckbox>(user, "CheckSavePW");
        pu.cbSavePW.eventReceiver = user;
        pu.cbSavePW.functionName = "OnClickLoginSavePW";
        pu.ipRegisterAccount = Input(user, "RegisterAccount");
        pu.ipRegisterPW1 = Input(user, "RegisterPW1");
        pu.ipRegisterPW2 = Input(user, "RegisterPW2");
        pu.ipPasswordOld = Input(user, "PasswordOld");
        pu.ipPasswordNew1 = Input(user, "PasswordNew1");
        pu.ipPasswordNew2 = Input(user, "PasswordNew2");
        pu.ipPasswordAccount = Input(user, "PasswordAccount");
        Validator(pu.ipRegisterAccount, UIInputValidator.Validation.Username, null);
        Validator(pu.ipRegisterPW1, UIInputValidator.Validation.Password, null);
        // The second password field takes the first one as its match.
        Validator(pu.ipRegisterPW2, UIInputValidator.Validation.Password, pu.ipRegisterPW1);
        PanelLoginName captions = user.AddComponent<PanelLoginName>();
        captions.labelTitle = Add<UILabel>(user, "LabelTitle");
        // The login buttons' captions sit in Label children under those buttons.
        captions.labelButtonLogin = Add<UILabel>(pu.goLoginButtonLogin, "Label");
        captions.labelButtonLoginYJ = Add<UILabel>(pu.goLoginButtonAuto, "Label");
        captions.labelLoginNameHead = Add<UILabel>(user, "LabelAccountHead");
        captions.labelLoginPassHead = Add<UILabel>(user, "LabelPasswordHead");

        GameObject loading = Node("PanelDownloadAndLoading", root, false);
        PanelDownloadAndLoading pdl = loading.AddComponent<PanelDownloadAndLoading>();
        login.downloadAndLoading = pdl;
        pdl.tips = Add<UILabel>(loading, "LabelTips");
        pdl.downloadOrLoading = Add<UILabel>(loading, "LabelProgress");
        pdl.loadingOrDownloading = Add<UILabel>(loading, "LabelState");
        pdl.texBg = Add<UITexture>(loading, "TexBg");
        pdl.bar = Add<UIScrollBar>(loading, "Bar");

        GameObject confirm = Node("PanelConfrimUpdate", root, false);
        PanelConfrimUpdate pcu = confirm.AddComponent<PanelConfrimUpdate>();
        login.confrimUpdate = pcu;
        pcu.labelTips = Add<UILabel>(confirm, "LabelTips");
        pcu.texBg = Add<UITexture>(confirm, "TexBg");
        pcu.texIcon = Add<UITexture>(confirm, "TexIcon");
        Button(confirm, "ButtonOK", confirm, "OnClickOK");
        Button(confirm, "ButtonCancel", confirm, "OnClickCancel");

        // Switching on the roots in this order wakes Main, then MusicControl, then the UI. Each
        // child built active wakes with its root; children built inactive stay off.
        main.SetActive(true);
        music.SetActive(true);
        root.SetActive(true);
    }

    /// <summary>
    /// The active argument only applies to children; a root is always inactive. Example:
    /// Node("PanelMain", root, false) stays off even after root is switched on.
    /// </summary>
    static GameObject Node(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
        }
        else
        {
            go.transform.parent = parent.transform;
            go.SetActive(active);
        }
        return go;
    }

    /// <summary>
    /// Makes a named child carrying a single new component of type T and returns that component.
    /// </summary>
    static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Node(name, parent, active).AddComponent<T>();
    }

    static UIInput Input(GameObject parent, string name)
    {
        // Each input gets its own Label child, which is set as its label.
        UIInput input = Add<UIInput>(parent, name);
        input.label = Add<UILabel>(input.gameObject, "Label");
        return input;
    }

    static void Validator(UIInput input, UIInputValidator.Validation logic, UIInput match)
    {
        UIInputValidator validator = input.gameObject.AddComponent<UIInputValidator>();
        validator.logic = logic;
        // Every validated field takes 6 to 16 characters and gets a hidden XorV sprite child.
        validator.minLenght = 6;
        validator.maxLenght = 16;
        validator.inputMatch = match;
        validator.spriteXorV = Add<UISprite>(input.gameObject, "XorV", false);
    }

    static GameObject Button(GameObject parent, string name, GameObject target, string function)
    {
        GameObject button = Node(name, parent);
        // The BoxCollider is what lets the button receive clicks; a message is wired only when
        // there is a target.
        button.AddComponent<BoxCollider>();
        if (target != null)
        {
            UIButtonMessage message = button.AddComponent<UIButtonMessage>();
            message.target = target;
            message.functionName = function;
        }
        return button;
    }

    static AudioClip Clip(string name)
    {
        // Clips are loaded from the Sound folder of Resources.
        return Resources.Load("Sound/" + name) as AudioClip;
    }
}
