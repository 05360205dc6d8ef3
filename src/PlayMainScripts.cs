/*
 * Runs a tile-matching board where the player picks two tiles that must be joined by a path of
 * empty cells with at most two turns. The board is a 7×16 grid whose outer ring stays empty, and
 * its interior is filled with paired tile ids. The int array _mangConPikachus is the board model,
 * while the UIGrid children, created in row-major order, are the visible tiles; most methods index
 * those children as row * _socot + col and expect both to agree. After a pick, RunCheck validates
 * the path with TestGeneral and draws connector lines; OnGUI then waits for both tiles' removal
 * animations, applies a level-dependent removal or sliding style, and schedules KiemTra. KiemTra
 * either reshuffles until a playable pair exists or, on an empty board, shows the win state and
 * rebuilds for the next level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayMainScripts : MonoBehaviour
{
    public GameObject GridConPikachu;
    public GameObject ConPikachu;
    private UIGrid _uiGridConPikachu;
    /// <summary>
    /// Set to this in Start; other scripts can reach the running board through it.
    /// </summary>
    public static PlayMainScripts PlayScripts;
    /// <summary>
    /// PanelLine holds the connector lines drawn by TestHorizontal and TestVertical; Line is the
    /// prefab cloned for each segment, and XoaLine destroys the clones.
    /// </summary>
    public GameObject PanelLine, Line;
    public GameObject BtReRandom;
    public GameObject BtGoiY;
    public AudioClip goiy;
    public AudioClip rerandom;
    public GameObject _time;
    AudioSource audioSource;
    /// <summary>
    /// Chooses the removal style in OnGUI through level % 20; Start sets it to 1 and KiemTra raises
    /// it after each cleared board.
    /// </summary>
    public int level;
    /// <summary>
    /// True only while the board accepts a new pick; cleared while a match is being removed or the
    /// board rebuilt, and set again by RanFunction and KiemTra.
    /// </summary>
    public bool ChoChon;
    /// <summary>
    /// Row and column counts, set to 7 and 16 by LoadLevel; the outer ring of cells is never
    /// filled, so paths may run around the tiles.
    /// </summary>
    public int _sohang, _socot;
    /// <summary>
    /// Board model indexed [row, col]: a positive value is a tile id, -2 is an empty or border
    /// cell, and -1 marks a cell waiting to be refilled inside ReRandom. Path tests treat any value
    /// below 1 as passable.
    /// </summary>
    private int[,] _mangConPikachus = new int[1, 1];
    /// <summary>
    /// Set by RunCheck when a pair is accepted; OnGUI polls it and clears it once the removal has
    /// been applied.
    /// </summary>
    private bool _an;
    private List<Transform> _listTransformAn;
    /// <summary>
    /// The two picked tiles compared by RunCheck and removed in OnGUI; this class only reads and
    /// clears them.
    /// </summary>
    public GameObject Conpikachu1, Conpikachu2;
    private List<GameObject> _listan = new List<GameObject>();
	// Use this for initialization
	void Start () {
        
        PlayScripts = this;
        _uiGridConPikachu = GridConPikachu.GetComponent<UIGrid>();
        // NGUI click listeners; both handlers do nothing while PauseScript.ispause is set.
        UIEventListener.Get(BtReRandom).onClick += BtReRandomOnClick;
        UIEventListener.Get(BtGoiY).onClick += BtGoiYOnClick;
        level = 1;
        LoadLevel(level);
        SettingSound();
        // Time.timeScale is global, so setting it to 1 makes the timer and animations of this
        // board run at normal speed.
        Time.timeScale = 1;
    }
	
    /// <summary>
    /// Applies the global mute setting to this object's AudioSource if it has one; without an
    /// AudioSource nothing is changed.
    /// </summary>
    void SettingSound()
    {
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            return;
        }
        else
        {
            audioSource.mute = Settingsound.isMute;
        }
    }
    /// <summary>
    /// Hint button: highlights one connectable pair through GoiY and takes 5 seconds off the shared
    /// timer.
    /// </summary>
    void BtGoiYOnClick(GameObject go)
    {
        if (PauseScript.ispause)
            return;
        GoiY();
        print("goi y");
        audio.PlayOneShot(goiy);
        Countime.time -= 5;
    }

    /// <summary>
    /// Reshuffle button: moves the remaining tiles with ReRandom and takes 7 seconds off the timer.
    /// Unlike the reshuffle in KiemTra, it is not repeated until a playable pair exists.
    /// </summary>
    void BtReRandomOnClick(GameObject go)
    {
        if (PauseScript.ispause)
            return;
        ReRandom();
        print("rerandom");
        audio.PlayOneShot(rerandom);
        Countime.time -= 7;
    }

    /// <summary>
    /// Starts a board: every level gets 150 seconds on a 7×16 grid. Old tiles are destroyed before
    /// RanFunction adds new ones, because later lookups index the grid children by row and column.
    /// </summary>
    void LoadLevel(int id)
    {
        
        Countime.time = 150f;
        _sohang = 7;
        _socot = 16;
        List<Transform> listTransform = GridConPikachu.GetComponent<UIGrid>().GetChildList();
        foreach (Transform t in listTransform)
        {
            NGUITools.Destroy(t.gameObject);
        }
        RanFunction();
    }

    void ConPikachuOnClick(GameObject go)
    {

    }

    // Update is called once per frame

    void Update()
    {
    }

    /// <summary>
    /// Polls for the end of a removal: once RunCheck has accepted a pair and both tiles report
    /// DaAn, the pair is taken off the board in a style picked by level % 20, the picks are cleared
    /// and KiemTra is scheduled.
    /// </summary>
    void OnGUI()
    {
        if (_an)
        {
            if (Conpikachu1.GetComponent<ConPikachuScripts>().DaAn && Conpikachu2.GetComponent<ConPikachuScripts>().DaAn)
            {
                // For example level 1 gives 1 and plain removal with KieuAn1, level 2 gives
                // KieuAn3, level 20 gives 0 and KieuAn5, and level 21 repeats level 1.
                switch (level % 20)
                {
                    case 1:
                        KieuAn1();
                        break;
                    case 2:
                        KieuAn3();
                        break;
                    case 3:
                        KieuAn2();
                        break;
                    case 4:
                        KieuAn4();
                        break;
                    case 0:
                        KieuAn5();
                        break;
                    case 5:
                        KieuAn2();
                        break;
                    case 6:
                        KieuAn3();
                        break;
                    case 7:
                        KieuAn4();
                        break;
                    case 8:
                        KieuAn5();
                        break;
                    case 9:
                        KieuAn1();
                        break;
                    case 10:
                        KieuAn3();
                        break;
                    case 11:
                        KieuAn2();
                        break;
                    case 12:
                        KieuAn4();
                        break;
                    case 13:
                        KieuAn5();
                        break;
                    case 14:
                        KieuAn1();
                        break;
                    case 15:
                        KieuAn5();
                        break;
                    case 16:
                        KieuAn4();
                        break;
                    case 17:
                        KieuAn3();
                        break;
                    case 18:
                        KieuAn2();
                        break;
                    case 19:
                        KieuAn1();
                        break;
                    case 20:
                        KieuAn4();
                        break;
                }
                Conpikachu1 = null;
                Conpikachu2 = null;
                _an = false;
                // Scheduled through Invoke rather than called directly, so the check runs after
                // this OnGUI pass has finished.
                Invoke("KiemTra", 0);
            }
        }
    }

    /// <summary>
    /// Removes both tiles in place without moving any others.
    /// </summary>
    void KieuAn1()
    {
        KieuAn1(Conpikachu1);
        KieuAn1(Conpikachu2);
    }

    /// <summary>
    /// Slides tiles in each tile's column toward lower row numbers. The tile with the larger row
    /// goes first because a shift moves only cells at or after the removed row; doing the smaller
    /// row first would move the other tile one row before it is removed.
    /// </summary>
    void KieuAn2()
    {
        if (Conpikachu1.GetComponent<ConPikachuScripts>().ChiSoHang < Conpikachu2.GetComponent<ConPikachuScripts>().ChiSoHang)
        {
            KieuAn2(Conpikachu2);
            KieuAn2(Conpikachu1);
        }
        else
        {
            KieuAn2(Conpikachu1);
            KieuAn2(Conpikachu2);
        }
    }

    /// <summary>
    /// Slides tiles toward higher row numbers; a shift only touches rows at or before the removed
    /// one, so the tile with the smaller row goes first and the other tile stays where its indices
    /// say.
    /// </summary>
    void KieuAn3()
    {
        if (Conpikachu1.GetComponent<ConPikachuScripts>().ChiSoHang < Conpikachu2.GetComponent<ConPikachuScripts>().ChiSoHang)
        {
            KieuAn3(Conpikachu1);
            KieuAn3(Conpikachu2);
        }
        else
        {
            KieuAn3(Conpikachu2);
            KieuAn3(Conpikachu1);
        }
    }

    /// <summary>
    /// Same as the column case of KieuAn2 along a row: tiles slide toward lower column numbers, so
    /// the tile with the larger column is removed first.
    /// </summary>
    void KieuAn4()
    {
        if (Conpikachu1.GetComponent<ConPikachuScripts>().ChiSoCot < Conpikachu2.GetComponent<ConPikachuScripts>().ChiSoCot)
        {
            KieuAn4(Conpikachu2);
            KieuAn4(Conpikachu1);
        }
        else
        {
            KieuAn4(Conpikachu1);
            KieuAn4(Conpikachu2);
        }
    }

    /// <summary>
    /// Same as the column case of KieuAn3 along a row: tiles slide toward higher column numbers, so
    /// the tile with the smaller column is removed first.
    /// </summary>
    void KieuAn5()
    {
        if (Conpikachu1.GetComponent<ConPikachuScripts>().ChiSoCot < Conpikachu2.GetComponent<ConPikachuScripts>().ChiSoCot)
        {
            KieuAn5(Conpikachu1);
            KieuAn5(Conpikachu2);
        }
        else
        {
            KieuAn5(Conpikachu2);
            KieuAn5(Conpikachu1);
        }
    }

    /// <summary>
    /// Runs after each removal. If any tile is left, it reshuffles until at least one connectable
    /// pair exists and reopens picking; otherwise the board is clear, so it shows the win state and
    /// an interstitial ad and then loads the next level.
    /// </summary>
    void KiemTra()
    {
        bool conConPikachu = false;
        // Any positive cell means tiles remain; empty and border cells hold -2.
        foreach (int i1 in _mangConPikachus)
        {
            if (i1 > 0)
            {
                conConPikachu = true;
                break;
            }
        }
        if (conConPikachu)
        {
            // ReRandom only moves tiles among the cells they already occupy, so this loop ends
            // only once some shuffle yields a pair joinable under the path rules.
            while (!KiemTraConCaiAn())
            {
                ReRandom();
            }
            ChoChon = true;
        }
        else
        {

            // ctrl_win is looked up by name, so an object with that name and a cls_ctrl_win
            // component must exist in the scene.
            GameObject.Find("ctrl_win").GetComponent<cls_ctrl_win>()._state = true;
            AdManager.Instance.ShowAds(AdManager.TypeAd.AdmobInterstitialAd);            
             
            // The coroutine clears the win state after 2 seconds, while the next level is already
            // built and open for picks beneath it.
            StartCoroutine(Win());
            level++;
            LoadLevel(level);
            GridConPikachu.GetComponent<UIGrid>().Reposition();
        }
    }
    /// <summary>
    /// Clears the ctrl_win state two seconds after KiemTra set it.
    /// </summary>
    IEnumerator Win()
    {
        yield return new WaitForSeconds(2);
        GameObject.Find("ctrl_win").GetComponent<cls_ctrl_win>()._state = false;
    }

    /// <summary>
    /// Destroys every drawn connector line; RunCheck schedules it 0.25 seconds after a match so the
    /// path is shown briefly.
    /// </summary>
    void XoaLine()
    {

        List<Transform> listTransform2 = PanelLine.GetComponent<UIGrid>().GetChildList();
        foreach (Transform transform in listTransform2)
        {
            NGUITools.Destroy(transform.gameObject);
        }
    }

    /// <summary>
    /// Fills a fresh board. All cells start at -2 and only interior cells receive tiles, so a 7×16
    /// board gets 5 × 14 = 70 tiles. Ids are placed in groups of loop copies at random free
    /// interior cells; once all interior cells are taken, the grid children are created in
    /// row-major order, which every index row * _socot + col depends on.
    /// </summary>
    void RanFunction()
    {
        ChoChon = false;
        // Wrapping after _socot children makes the grid layout match the row-major child order.
        GridConPikachu.GetComponent<UIGrid>().maxPerLine = _socot;
        this._mangConPikachus = new int[this._sohang, this._socot];
        for (int i = 0; i < _sohang; i++)
        {
            for (int j = 0; j < _socot; j++)
            {
                _mangConPikachus[i, j] = -2;
            }
        }

        int dem = 0;
        // Each id gets four copies in the first pass; loop drops to two for any later pass, which
        // runs only if a pass ends without filling the board.
        int loop = 4;
        bool flag = false;
        do
        {
            if (flag)
            {
                loop = 2;
            }
            flag = false;
            //random 32 cap anh
            for (int picID = 0; picID < 32; picID++)
            {
                for (int k = 0; k < loop; k++)
                {
                    int row1, row2;
                    // Rejection sampling: keeps drawing cells until it finds one still at -2 and
                    // not on the border ring.
                    do
                    {
                        row1 = Random.Range(0, _sohang);
                        row2 = Random.Range(0, _socot);
                    } while (_mangConPikachus[row1, row2] != -2 || row1 == 0 || row2 == 0 ||
                             row1 == _sohang - 1 || row2 == _socot - 1);

                    _mangConPikachus[row1, row2] = picID + 1;
                    dem++;
                    // The target is all cells minus the border ring: 7*16 - 16*2 - (7-2)*2 = 112 -
                    // 32 - 10 = 70. With four copies per id, ids 1 to 17 fill 68 cells and id 18
                    // gets two copies when the count reaches 70, so every id appears an even
                    // number of times.
                    if (dem == _socot * _sohang - _socot * 2 - (_sohang - 2) * 2)
                    {
                        for (int i = 0; i < _sohang; i++)
                        {
                            for (int j = 0; j < _socot; j++)
                            {
                                // The prefab is configured before each AddChild, which clones it
                                // under the grid; depth follows the cell index, so later cells
                                // draw above earlier ones.
                                ConPikachu.GetComponent<UI2DSprite>().depth = i*_socot + j;
                                ConPikachu.GetComponent<ConPikachuScripts>()
                                          .KhoiTao(_mangConPikachus[i, j], i, j, i*_socot + j);
                                NGUITools.AddChild(GridConPikachu, ConPikachu);
                            }
                        }
                        Conpikachu1 = null;
                        Conpikachu2 = null;
                        ChoChon = true;
                        return;
                    }
                }
            }
            if (dem < (_socot * _sohang))
            {
                flag = true;
            }
        } while (flag);
    }

    /// <summary>
    /// Called once two tiles are picked. On a valid path it blocks further picks, starts both
    /// tiles' removal, resets their DaAn flags so OnGUI waits for a fresh finish, clears the lines
    /// after 0.25 seconds and sets _an; otherwise both tiles' selection animation is reset and the
    /// picks are dropped.
    /// </summary>
    public void RunCheck()
    {
        _an = false;
        if (TestGeneral(Conpikachu1, Conpikachu2))
        {
            ChoChon = false;
            Conpikachu1.GetComponent<ConPikachuScripts>().An();
            Conpikachu2.GetComponent<ConPikachuScripts>().An();
            Conpikachu1.GetComponent<ConPikachuScripts>().DaAn = false;
            Conpikachu2.GetComponent<ConPikachuScripts>().DaAn = false;
            Invoke("XoaLine", 0.25f);
            _an = true;
        }
        else
        {
            Conpikachu1.GetComponent<Animator>().SetInteger("Chon", 0);
            Conpikachu2.GetComponent<Animator>().SetInteger("Chon", 0);
            Conpikachu1 = null;
            Conpikachu2 = null;
        }
    }
    /// <summary>
    /// Tries path shapes from simplest to most complex: straight along a row, straight along a
    /// column, one turn, then two turns, drawing lines for the first shape that fits. Only the path
    /// is checked; tile values are not compared here.
    /// </summary>
    bool TestGeneral(GameObject go1, GameObject go2)
    {
        _listan = new List<GameObject>();
        bool kt = false;
        if (TestHorizontal(go1, go2, true))
        {
            kt = true;
        }
        else if (TestVertical(go1, go2, true))
        {
            kt = true;
        }
        else if (TestDiagonal(go1, go2, false))
        {
            // The one-turn test runs first without drawing, then again to draw both segments.
            TestDiagonal(go1, go2, true);
            kt = true;
        }
        else if (TestThree(go1, go2, true))
        {
            kt = true;
        }
        return kt;
    }

    /// <summary>
    /// Straight path in one column: true when both cells share a column and no cell strictly
    /// between them holds a tile. The end cells are not checked, which lets other tests pass an
    /// empty corner cell as go2. demsoODiVaCheo ends as the row distance, e.g. rows 2 and 5 check
    /// rows 3 and 4 and give 3. When b is true a vertical line of that length is added to
    /// PanelLine.
    /// </summary>
    bool TestVertical(GameObject go1, GameObject go2, bool b)
    {
        ConPikachuScripts conPikachu1 = go1.GetComponent<ConPikachuScripts>();
        ConPikachuScripts conPikachu2 = go2.GetComponent<ConPikachuScripts>();
        int demsoODiVaCheo = 1;
        if (conPikachu1.ChiSoCot == conPikachu2.ChiSoCot)
        {
            int cot = conPikachu1.ChiSoCot;
            int hang1, hang2;
            if (conPikachu1.ChiSoHang < conPikachu2.ChiSoHang)
            {
                hang1 = conPikachu1.ChiSoHang;
                hang2 = conPikachu2.ChiSoHang;
            }
            else
            {
                hang2 = conPikachu1.ChiSoHang;
                hang1 = conPikachu2.ChiSoHang;
            }
            for (int i = hang1 + 1; i < hang2; i++)
            {
                demsoODiVaCheo++;
                if (_mangConPikachus[i, cot] > 0)
                {
                    return false;
                }
            }
            if (b)
            {
                Vector3 v1 = go1.transform.position;
                Vector3 v2 = go2.transform.position;

                // yy becomes the midpoint of the two tiles' y values, so the line is centred
                // between them.
                float yy = v1.y;
                if (v1.y > v2.y)
                {
                    yy = (v1.y + v2.y);
                }
                else
                {
                    yy = (v2.y + v1.y);
                }
                yy /= 2;
                // Rows are spaced at 105 units here, e.g. a distance of 3 gives a height of 3 ×
                // 105 + 4 = 319.
                Line.GetComponent<UI2DSprite>().height = demsoODiVaCheo*105 + 4; //90 + khoang cach truoc moi o
                Line.GetComponent<UI2DSprite>().width = 4;
                Line.GetComponent<LineScripts>().vitri = new Vector3(v1.x, yy, 0.0f);
                NGUITools.AddChild(PanelLine, Line);
                // Positions are applied from each line's stored vitri after adding, so every line
                // in the panel, not only the new one, is placed at the point it recorded.
                List<Transform> listTransform = PanelLine.GetComponent<UIGrid>().GetChildList();
                foreach (Transform transform in listTransform)
                {
                    transform.position = transform.gameObject.GetComponent<LineScripts>().vitri;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Straight path in one row, mirroring TestVertical: no tile may sit strictly between the two
    /// columns, the end cells are not checked, and the drawn line is horizontal, centred on the
    /// midpoint of the two x positions.
    /// </summary>
    bool TestHorizontal(GameObject go1, GameObject go2, bool b)
    {
        ConPikachuScripts cop1 = go1.GetComponent<ConPikachuScripts>();
        ConPikachuScripts cop2 = go2.GetComponent<ConPikachuScripts>();
        if (cop1.ChiSoHang == cop2.ChiSoHang)
        {
            int hang = cop1.ChiSoHang;
            int cot1, cot2;
            if (cop1.ChiSoCot < cop2.ChiSoCot)
            {
                cot1 = cop1.ChiSoCot;
                cot2 = cop2.ChiSoCot;
            }
            else
            {
                cot2 = cop1.ChiSoCot;
                cot1 = cop2.ChiSoCot;
            }
            int demsoODiVaCheo = 1;
            for (int j = cot1 + 1; j < cot2; j++)
            {
                demsoODiVaCheo++;
                if (_mangConPikachus[hang, j] > 0)
                {
                    return false;
                }
            }
            if (b)
            {
                Vector3 v1 = go1.transform.position;
                Vector3 v2 = go2.transform.position;

                float xx = v1.y;
                if (v1.y > v2.y)
                {
                    xx = (v1.x + v2.x);
                }
                else
                {
                    xx = (v2.x + v1.x);
                }
                xx /= 2;
                // Columns are spaced at 90 units, e.g. columns 3 and 7 give a distance of 4 and a
                // width of 4 × 90 + 4 = 364.
                Line.GetComponent<UI2DSprite>().width = demsoODiVaCheo*90 + 4; //90 + khoang cach truoc moi o
                Line.GetComponent<UI2DSprite>().height = 4;
                Line.GetComponent<LineScripts>().vitri = new Vector3(xx, v1.y, 0.0f);
                NGUITools.AddChild(PanelLine, Line);
                List<Transform> listTransform = PanelLine.GetComponent<UIGrid>().GetChildList();
                foreach (Transform transform in listTransform)
                {
                    transform.position = transform.gameObject.GetComponent<LineScripts>().vitri;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// One-turn path: for tiles in different rows and columns it tries the two corner cells that
    /// share a row with one tile and a column with the other. A corner must be empty, reachable
    /// straight along the row from one tile and straight along the column from the other. The
    /// corner's GameObject comes from the grid children at row * _socot + col, which relies on
    /// their row-major order.
    /// </summary>
    bool TestDiagonal(GameObject go1, GameObject go2, bool draw)
    {
        List<Transform> listTransform = GridConPikachu.GetComponent<UIGrid>().GetChildList();
        ConPikachuScripts conPikachu1 = go1.GetComponent<ConPikachuScripts>();
        ConPikachuScripts conPikachu2 = go2.GetComponent<ConPikachuScripts>();
        int row1 = conPikachu1.ChiSoHang;
        int row2 = conPikachu2.ChiSoHang;
        //khong cung hang, cungcot
        if (conPikachu1.ChiSoCot != conPikachu2.ChiSoCot && row1 != row2)
        {
            int row_11, col_21, row_21, col_11;
            GameObject image_11, image_21;
            // image_11 is whichever tile has the smaller row; both branches below then compute the
            // same two corners.
            if (row1 < row2)
            {
                image_11 = go1;
                image_21 = go2;
            }
            else
            {
                image_11 = go2;
                image_21 = go1;
            }
            ConPikachuScripts conpik1 = image_11.GetComponent<ConPikachuScripts>();
            ConPikachuScripts conpik2 = image_21.GetComponent<ConPikachuScripts>();
            // Example: tiles at (1,5) and (3,2) make (1,5) image_11; the first corner is (1,2),
            // needing columns 3 and 4 of row 1 and row 2 of column 2 to be empty, and the second
            // corner is (3,5).
            if (conpik1.ChiSoCot > conpik2.ChiSoCot)
            {
                row_11 = conpik1.ChiSoHang;
                col_21 = conpik2.ChiSoCot;
                row_21 = conpik2.ChiSoHang;
                col_11 = conpik1.ChiSoCot;
                //ngang 1
                if ((_mangConPikachus[row_11, col_21] < 0) &&
                    (TestHorizontal(image_11, listTransform[row_11 * _socot + col_21].gameObject, false)) &&
                    (TestVertical(image_21, (listTransform[row_11 * _socot + col_21].gameObject), false)))
                {
                    if (draw)
                    {
                        TestHorizontal(image_11, listTransform[row_11 * _socot + col_21].gameObject, true);
                        TestVertical(image_21, (listTransform[row_11 * _socot + col_21].gameObject), true);
                    }
                    return true;
                }
                    //doc 1
                else
                {
                    // Second corner: same row as the lower tile and same column as the upper one.
                    if ((_mangConPikachus[row_21, col_11] < 0) &&
                        (TestHorizontal(image_21, (listTransform[row_21 * _socot + col_11].gameObject), false)) &&
                        (TestVertical(image_11, listTransform[row_21 * _socot + col_11].gameObject, false)))
                    {
                        if (draw)
                        {
                            TestHorizontal(image_21, listTransform[row_21 * _socot + col_11].gameObject, true);
                            TestVertical(image_11, listTransform[row_21 * _socot + col_11].gameObject, true);
                        }
                        return true;
                    }
                }
            }
            else
            {
                row_11 = conpik1.ChiSoHang;
                col_21 = conpik2.ChiSoCot;
                row_21 = conpik2.ChiSoHang;
                col_11 = conpik1.ChiSoCot;
                //ngang 2
                if ((_mangConPikachus[row_11, col_21] < 0) &&
                    (TestHorizontal(image_11, (listTransform[row_11 * _socot + col_21].gameObject), false)) &&
                    (TestVertical(image_21, listTransform[row_11 * _socot + col_21].gameObject, false)))
                {
                    if (draw)
                    {
                        TestHorizontal(image_11, listTransform[row_11 * _socot + col_21].gameObject, true);
                        TestVertical(image_21, listTransform[row_11 * _socot + col_21].gameObject, true);
                    }
                    return true;
                }
                    //doc2
                else if ((_mangConPikachus[row_21, col_11] < 0) &&
                         (TestHorizontal(image_21, (listTransform[row_21 * _socot + col_11].gameObject), false)) &&
                         (TestVertical(image_11, listTransform[row_21 * _socot + col_11].gameObject, false)))
                {
                    if (draw)
                    {
                        TestHorizontal(image_21, listTransform[row_21 * _socot + col_11].gameObject, true);
                        TestVertical(image_11, listTransform[row_21 * _socot + col_11].gameObject, true);
                    }
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Two-turn path: walks from image_1 outward along its row both ways and along its column both
    /// ways, over empty cells only, stopping at the first tile in each direction. For each empty
    /// cell reached it asks TestDiagonal whether image_2 can reach that cell with one turn. The
    /// walk can reach the border ring, which stays empty, so paths may go around the outside of the
    /// tiles.
    /// </summary>
    bool TestThree(GameObject image_1, GameObject image_2, bool draw)
    {
        int row1 = image_1.GetComponent<ConPikachuScripts>().ChiSoHang;
        int col1 = image_1.GetComponent<ConPikachuScripts>().ChiSoCot;

        int row2 = image_2.GetComponent<ConPikachuScripts>().ChiSoHang;
        int col2 = image_2.GetComponent<ConPikachuScripts>().ChiSoCot;

        List<Transform> listTransform = GridConPikachu.GetComponent<UIGrid>().GetChildList();

        // Example: image_1 at (2,3) tries (2,4), (2,5) and so on until a tile blocks or the last
        // column is passed.
        for (int i = col1 + 1; i < _socot; ++i)
        {
            if (_mangConPikachus[row1, i] < 0)
            {
                if (TestHorizontal(image_1, listTransform[row1*_socot + i].gameObject, false) &&
                    TestDiagonal(image_2, listTransform[row1*_socot + i].gameObject, false))
                {
                    if (draw)
                    {
                        TestHorizontal(image_1, listTransform[row1*_socot + i].gameObject, true);
                        TestDiagonal(image_2, listTransform[row1*_socot + i].gameObject, true);
                    }
                    else
                    {
                        TestHorizontal(image_1, listTransform[row1*_socot + i].gameObject, false);
                        TestDiagonal(image_2, listTransform[row1*_socot + i].gameObject, false);
                    }
                    return true;
                }
            }
            else // gap vat can
            {
                break;
            }
        }

        for (int i = col1 - 1; i >= 0; --i)
        {
            if (_mangConPikachus[row1, i] < 0)
            {
                if (TestHorizontal(image_1, listTransform[row1 * _socot + i].gameObject, false) &&
                    TestDiagonal(image_2, listTransform[row1 * _socot + i].gameObject, false))
                {
                    if (draw)
                    {
                        TestHorizontal(image_1, listTransform[row1 * _socot + i].gameObject, true);
                        TestDiagonal(image_2, listTransform[row1 * _socot + i].gameObject, true);
                    }
                    else
                    {
                        TestHorizontal(image_1, listTransform[row1 * _socot + i].gameObject, false);
                        TestDiagonal(image_2, listTransform[row1 * _socot + i].gameObject, false);
                    }
                    return true;
                }
            }
            else
            {
                break;
            }
        }

        for (int i = row1 + 1; i < _sohang; ++i)
        {
            if (_mangConPikachus[i, col1] < 0)
            {
                if (TestVertical(image_1, listTransform[i*_socot + col1].gameObject, false) &&
                    TestDiagonal(image_2, listTransform[i*_socot + col1].gameObject, false))
                {
                    if (draw)
                    {
                        TestVertical(image_1, listTransform[i*_socot + col1].gameObject, true);
                        TestDiagonal(image_2, listTransform[i*_socot + col1].gameObject, true);
                    }
                    else
                    {
                        TestVertical(image_1, listTransform[i * _socot + col1].gameObject, false);
                        TestDiagonal(image_2, listTransform[i * _socot + col1].gameObject, false);
                    }
                    return true;
                }
            }
            else
            {
                break;
            }
        }
        for (int i = row1 - 1; i >= 0; --i)
        {
            if (_mangConPikachus[i, col1] < 0)
            {
                if (TestVertical(image_1, listTransform[i*_socot + col1].gameObject, false) &&
                    TestDiagonal(image_2, listTransform[i*_socot + col1].gameObject, false))
                {
                    if (draw)
                    {
                        TestVertical(image_1, listTransform[i*_socot + col1].gameObject, true);
                        TestDiagonal(image_2, listTransform[i*_socot + col1].gameObject, true);
                    }
                    else
                    {
                        TestVertical(image_1, listTransform[i * _socot + col1].gameObject, false);
                        TestDiagonal(image_2, listTransform[i * _socot + col1].gameObject, false);
                    }
                    return true;
                }
            }
            else
            {
                break;
            }
        }
        return false;
    }

    /// <summary>
    /// Shuffles the remaining tiles among the cells they occupy: counts each id, marks those cells
    /// -1, then drops each counted copy on a random -1 cell and re-initialises the grid child at
    /// that index. Empty and border cells stay -2. Ids up to 32 fit the 33-entry count array; slot
    /// 0 stays at zero because only positive values are counted.
    /// </summary>
    void ReRandom()
    {
        int[] soConPikachuChuaTrungNhau;
        soConPikachuChuaTrungNhau = new int[33];
        for (int i = 0; i < _sohang; i++)
        {
            for (int j = 0; j < _socot; j++)
            {
                if (_mangConPikachus[i, j] > 0)
                {
                    soConPikachuChuaTrungNhau[_mangConPikachus[i, j]]++;
                    _mangConPikachus[i, j] = -1;
                }
            }
        }

        List<Transform> listTransform2 = GridConPikachu.GetComponent<UIGrid>().GetChildList();
        int randomId;
        for (int pos = 0; pos < soConPikachuChuaTrungNhau.Length; pos++)
        {
            for (int i = 0; i < soConPikachuChuaTrungNhau[pos]; i++)
            {
                do
                {
                    // Flat index: randomId / _socot is the row and randomId % _socot the column,
                    // e.g. 37 on a 16-column board is (2, 5).
                    randomId = Random.Range(0, _sohang * _socot);
                } while (_mangConPikachus[randomId/_socot, randomId%_socot] != -1);
                _mangConPikachus[randomId / _socot, randomId % _socot] = pos;
                listTransform2[randomId].GetComponent<ConPikachuScripts>().KhoiTao(pos, randomId / _socot, randomId % _socot);
            }

        }
    }

    /// <summary>
    /// Returns true as soon as any two distinct tiles with the same positive value are joined by
    /// one of the four path tests, without drawing. Values come from each child's
    /// ConPikachuScripts.GiaTri, so these must agree with the board array.
    /// </summary>
    bool KiemTraConCaiAn()
    {
        List<Transform> listTransform = GridConPikachu.GetComponent<UIGrid>().GetChildList();
        for (int i = 0; i < listTransform.Count - 1; i++)
        {
            ConPikachuScripts conpikachu1 = listTransform[i].transform.gameObject.GetComponent<ConPikachuScripts>();
            for (int j = 0; j < listTransform.Count; j++)
            {
                ConPikachuScripts conpikachu2 = listTransform[j].transform.gameObject.GetComponent<ConPikachuScripts>();
                if ((conpikachu1.GiaTri == conpikachu2.GiaTri) && (conpikachu1.GiaTri > 0) && (conpikachu2.GiaTri > 0))
                {
                    if ((conpikachu1.ChiSoCot != conpikachu2.ChiSoCot) || (conpikachu1.ChiSoHang != conpikachu2.ChiSoHang))
                    {
                        if (TestHorizontal(listTransform[i].transform.gameObject, listTransform[j].transform.gameObject,
                                           false)) return true;
                        if (TestVertical(listTransform[i].transform.gameObject, listTransform[j].transform.gameObject,
                                         false)) return true;
                        if (TestDiagonal(listTransform[i].transform.gameObject, listTransform[j].transform.gameObject,
                                         false)) return true;
                        if (TestThree(listTransform[i].transform.gameObject, listTransform[j].transform.gameObject,
                                      false)) return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Hint: with two or fewer tiles left it returns true without highlighting; otherwise it runs
    /// the same pair search as KiemTraConCaiAn and sets the Animator value Chon to 1 on both tiles
    /// of the first joinable pair.
    /// </summary>
    bool GoiY()
    {
        
        List<Transform> listTransform = GridConPikachu.GetComponent<UIGrid>().GetChildList();
            int dem = 0;
            foreach (int i1 in _mangConPikachus)
            {
                if(i1>0)
                {
                    dem++;
                }
            }
            if (dem <= 2)
            {
                return true;
            }
        
        for (int i = 0; i < listTransform.Count - 1; i++)
        {
            ConPikachuScripts conpikachu1 = listTransform[i].transform.gameObject.GetComponent<ConPikachuScripts>();
            for (int j = 0; j < listTransform.Count; j++)
            {
                ConPikachuScripts conpikachu2 = listTransform[j].transform.gameObject.GetComponent<ConPikachuScripts>();
                if ((conpikachu1.GiaTri == conpikachu2.GiaTri) && (conpikachu1.GiaTri > 0) && (conpikachu2.GiaTri > 0))
                {
                    if ((conpikachu1.ChiSoCot != conpikachu2.ChiSoCot) || (conpikachu1.ChiSoHang != conpikachu2.ChiSoHang))
                    {
                        if (TestHorizontal(listTransform[i].transform.gameObject, listTransform[j].transform.gameObject, false))
                        {
                            listTransform[i].GetComponent<Animator>().SetInteger("Chon", 1);
                            listTransform[j].GetComponent<Animator>().SetInteger("Chon", 1);
                            return true;
                        }
                        if (TestVertical(listTransform[i].transform.gameObject, listTransform[j].transform.gameObject, false))
                        {
                            listTransform[i].GetComponent<Animator>().SetInteger("Chon", 1);
                            listTransform[j].GetComponent<Animator>().SetInteger("Chon", 1);
                            return true;
                        }
                        if (TestDiagonal(listTransform[i].transform.gameObject, listTransform[j].transform.gameObject, false))
                        {
                            listTransform[i].GetComponent<Animator>().SetInteger("Chon", 1);
                            listTransform[j].GetComponent<Animator>().SetInteger("Chon", 1);
                            return true;
                        }
                        if (TestThree(listTransform[i].transform.gameObject, listTransform[j].transform.gameObject, false))
                        {
                            listTransform[i].GetComponent<Animator>().SetInteger("Chon", 1);
                            listTransform[j].GetComponent<Animator>().SetInteger("Chon", 1);
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Plain removal: plays BiAn on the tile and empties its cell in the model.
    /// </summary>
    void KieuAn1(GameObject go)
    {
        ConPikachuScripts conPikachuScripts1 = go.GetComponent<ConPikachuScripts>();
        conPikachuScripts1.BiAn();
        _mangConPikachus[conPikachuScripts1.ChiSoHang, conPikachuScripts1.ChiSoCot] = -2;
    }

    /// <summary>
    /// Closes the gap in the tile's column: from its row to the last interior row, each cell takes
    /// the value of the next row if that holds a tile, else becomes -2. Example: rows 1 to 5
    /// holding 3, X, 7, -2, 9 with X removed end as 3, 7, -2, 9, -2. The loop stops before the last
    /// row, so the border row is never written.
    /// </summary>
    void KieuAn2(GameObject go)
    {
        List<Transform> listTransform = GridConPikachu.GetComponent<UIGrid>().GetChildList();
        ConPikachuScripts conpickachu = go.GetComponent<ConPikachuScripts>();
        int cot = conpickachu.ChiSoCot;
        for (int i = conpickachu.ChiSoHang; i < _sohang - 1; ++i)
        {
            if (_mangConPikachus[i + 1, cot] > 0)
            {
                _mangConPikachus[i, cot] = _mangConPikachus[i + 1, cot];
                // The moved child takes the position of the cell it copies from, and Reposition
                // runs after each step to lay the grid out again.
                listTransform[i * _socot + cot].position = listTransform[(i + 1) * _socot + cot].position;
                listTransform[i * _socot + cot].gameObject.GetComponent<ConPikachuScripts>().KhoiTao(
                    _mangConPikachus[i + 1, cot], i, cot);
            }
            else
            {
                _mangConPikachus[i, cot] = -2;
                listTransform[i * _socot + cot].gameObject.GetComponent<ConPikachuScripts>().KhoiTao(-2, i, cot);
            }
            GridConPikachu.GetComponent<UIGrid>().Reposition();
        }
    }

    /// <summary>
    /// Mirror of KieuAn2: walks from the tile's row down to row 1, each cell taking the value of
    /// the row before it, so tiles with smaller row numbers move one row higher in index and row 0
    /// is never written.
    /// </summary>
    void KieuAn3(GameObject go)
    {
        List<Transform> listTransform = GridConPikachu.GetComponent<UIGrid>().GetChildList();
        //dich chuyen
        ConPikachuScripts conpickachu = go.GetComponent<ConPikachuScripts>();
        int cot = conpickachu.ChiSoCot;
        for (int i = conpickachu.ChiSoHang; i > 0; i--)
        {
            if (_mangConPikachus[i - 1, cot] > 0)
            {
                _mangConPikachus[i, cot] = _mangConPikachus[i - 1, cot];
                listTransform[i * _socot + cot].position = listTransform[(i - 1) * _socot + cot].position;
                listTransform[i * _socot + cot].gameObject.GetComponent<ConPikachuScripts>().KhoiTao(
                    _mangConPikachus[i - 1, cot], i, cot);
            }
            else
            {
                _mangConPikachus[i, cot] = -2;
                listTransform[i * _socot + cot].gameObject.GetComponent<ConPikachuScripts>().KhoiTao(-2, i, cot);
            }
            GridConPikachu.GetComponent<UIGrid>().Reposition();
        }
    }

    /// <summary>
    /// Row version of KieuAn2: from the tile's column to the last interior column, each cell takes
    /// the value of the next column or becomes -2, closing the gap toward lower column numbers.
    /// </summary>
    void KieuAn4(GameObject go)
    {
        //dich chuyen
        List<Transform> listTransform = GridConPikachu.GetComponent<UIGrid>().GetChildList();
        ConPikachuScripts conPikachu = go.GetComponent<ConPikachuScripts>();
        int hang = conPikachu.ChiSoHang;
        for (int i = conPikachu.ChiSoCot; i < _socot - 1; ++i)
        {
            if (_mangConPikachus[hang, i + 1] > 0)
            {
                _mangConPikachus[hang, i] = _mangConPikachus[hang, i + 1];
                listTransform[hang * _socot + i].position = listTransform[hang * _socot + i + 1].position;
                listTransform[hang * _socot + i].gameObject.GetComponent<ConPikachuScripts>().KhoiTao(
                    _mangConPikachus[hang, i + 1], hang, i);
            }
            else
            {
                _mangConPikachus[hang, i] = -2;
                listTransform[hang * _socot + i].gameObject.GetComponent<ConPikachuScripts>().KhoiTao(-2, hang, i);
            }
            GridConPikachu.GetComponent<UIGrid>().Reposition();
        }
    }

    /// <summary>
    /// Row version of KieuAn3: from the tile's column down to column 1, each cell takes the value
    /// of the previous column, so tiles slide toward higher column numbers and column 0 stays
    /// empty.
    /// </summary>
    void KieuAn5(GameObject go)
    {
        List<Transform> listTransform = GridConPikachu.GetComponent<UIGrid>().GetChildList();
        //dich chuyen
        ConPikachuScripts conPikachu = go.GetComponent<ConPikachuScripts>();
        int hang = conPikachu.ChiSoHang;
        for (int i = conPikachu.ChiSoCot; i > 0; --i)
        {
            if (_mangConPikachus[hang, i - 1] > 0)
            {
                _mangConPikachus[hang, i] = _mangConPikachus[hang, i - 1];
                listTransform[hang * _socot + i].position = listTransform[hang * _socot + i - 1].position;
                listTransform[hang * _socot + i].gameObject.GetComponent<ConPikachuScripts>().KhoiTao(
                    _mangConPikachus[hang, i - 1], hang, i);
            }
            else
            {
                _mangConPikachus[hang, i] = -2;
                listTransform[hang * _socot + i].gameObject.GetComponent<ConPikachuScripts>().KhoiTao(-2, hang, i);
            }
            GridConPikachu.GetComponent<UIGrid>().Reposition();
        }
    }
} // class
