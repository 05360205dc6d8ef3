using UnityEngine;

public class ConPikachuScripts : MonoBehaviour
{
    // Picture value: 1..32, or -2 / -1 for an empty cell.
    public int GiaTri;
    public int ChiSoHang, ChiSoCot;
    public bool DaAn = true;
    // The pictures, HinhAnh[0] for value 1.
    public Sprite[] HinhAnh;

    public void KhoiTao(int giaTri, int hang, int cot)
    {
        GiaTri = giaTri;
        ChiSoHang = hang;
        ChiSoCot = cot;
        GetComponent<UI2DSprite>().sprite2D = giaTri > 0 ? HinhAnh[giaTri - 1] : null;
        GetComponent<Animator>().SetInteger("Chon", 0);
    }

    public void KhoiTao(int giaTri, int hang, int cot, int depth)
    {
        GetComponent<UI2DSprite>().depth = depth;
        KhoiTao(giaTri, hang, cot);
    }

    public void An()
    {
        // The removal lasts as long as the path is shown; DaAn turns true after RunCheck has cleared it.
        Invoke("AnXong", 0.25f);
    }

    void AnXong()
    {
        DaAn = true;
    }

    public void BiAn()
    {
        KhoiTao(-2, ChiSoHang, ChiSoCot);
    }

    void OnClick()
    {
        PlayMainScripts play = PlayMainScripts.PlayScripts;
        if (!play.ChoChon || PauseScript.ispause || GiaTri < 1 || play.Conpikachu1 == gameObject)
            return;
        GetComponent<Animator>().SetInteger("Chon", 1);
        if (play.Conpikachu1 == null)
        {
            play.Conpikachu1 = gameObject;
            return;
        }
        play.Conpikachu2 = gameObject;
        if (play.Conpikachu1.GetComponent<ConPikachuScripts>().GiaTri == GiaTri)
        {
            play.RunCheck();
        }
        else
        {
            // Two different pictures are cleared as RunCheck clears a pair with no path.
            play.Conpikachu1.GetComponent<Animator>().SetInteger("Chon", 0);
            GetComponent<Animator>().SetInteger("Chon", 0);
            play.Conpikachu1 = null;
            play.Conpikachu2 = null;
        }
    }
}
