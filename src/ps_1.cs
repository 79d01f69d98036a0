/*
 * Two components run their work each time they are enabled inside a player's hierarchy. Both find
 * the PlayerController three parents up and cache it on first use. HealSkillEffect plays a sound,
 * and on the owner's client it computes a heal from table entry 2 and the player's cur_d, then
 * sends it. SkillSoundEffect only plays a sound.
 */
using UnityEngine;
using System.Text.RegularExpressions;    // 정규식 텍스트
public class HealSkillEffect : MonoBehaviour
{
    private PlayerController playerController;
    void OnEnable()
    {
        if (playerController == null)
        {
            // The great-grandparent must carry a PlayerController; it is looked up once and reused
            // on later enables.
            playerController = transform.parent.parent.parent.GetComponent<PlayerController>();
        }

        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[1].s2[0], transform.position, 1);

        // The heal is computed and sent only by the owning client, so it is applied once.
        if (playerController.view.isMine)
        {
            int i = 2;

            string[] data1 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ",");
            float d1 = 0;
            if (data1.GetLength(0) > 1)
            {
                d1 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
            }
            else
            {
                d1 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[i]), ","))[0]);
            }
            data1 = Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ",");
            float d2 = 0;
            if (data1.GetLength(0) > 1)
            {
                d2 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ","))[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[i]) - 1]);
            }
            else
            {
                d2 = System.Convert.ToSingle((Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[i]), ","))[0]);
            }
            // The heal is d1 plus d2 percent of cur_d. For d1 50, cur_d 200 and d2 10: 50 + 200 *
            // 10 * 0.01 = 70.
            string d3 = DataConverter.GetInst().e(d1 + DataConverter.GetInst().d_float(playerController.cur_d()) * d2 * 0.01f);
            playerController.SendHealFunc(playerController.view.viewID, d3);
        }
    }
}
public class SkillSoundEffect : MonoBehaviour
{
    private PlayerController playerController;
    void OnEnable()
    {
        if (playerController == null)
        {
            // The controller is cached the same way as in HealSkillEffect.
            playerController = transform.parent.parent.parent.GetComponent<PlayerController>();
        }

        AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[1].s3[0], transform.position, 1);
    }
}
