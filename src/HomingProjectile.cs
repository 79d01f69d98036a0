/*
 * Steers a pooled projectile toward hitPosition every frame and acts only when it touches the
 * Transform stored in target. On that contact, only the shooter's client sends table-driven
 * damage, life steal, a hit sound and a particle, using value list 3 of the local player's table
 * row; there is no crowd-control step. Any contact with the target, whatever its tag, sets hasHit
 * and schedules return to pool slot 4 after 0.1 seconds. Otherwise a 2 second timer from OnEnable,
 * or hitPosition becoming null, returns it.
 */
using UnityEngine;

public class HomingProjectile : MonoBehaviour {
    /// <summary>
    /// Only a collider whose transform is this one gets past the remover check.
    /// </summary>
    public Transform target;
    /// <summary>
    /// Point the projectile turns toward each frame; when it is null the projectile goes back to
    /// the pool.
    /// </summary>
    public Transform hitPosition;
    public CharacterSkills skill;
	public float speed = 10f;

	/// <summary>
	/// Blocks repeat processing during the 0.1 second delay; removeObj clears it, so a reused
	/// projectile starts unblocked.
	/// </summary>
	public bool hasHit;

    void OnTriggerEnter(Collider coll) {

		if (coll.CompareTag ("remover") && coll.GetComponent<TargetedBullet> ().Source.Controller.team != skill.Controller.team) {
			AudioSource.PlayClipAtPoint (GameManager.GetInst ().effectChar [10].s1 [1], transform.position, 1f);
			GameManager.GetInst ().FuncAddParticle (2, transform.position, true);
			removeObj ();
		}

		// Other colliders in the path are passed through untouched.
		if (coll.transform != target)
			return;
		
		if (hasHit)
			return;

		// The target must be a player not controlled on this client, and the sender must own the
		// skill's view.
		if (coll.CompareTag ("player") && !coll.GetComponent<PlayerController> ().view.isMine) {
			if (this.skill != null && this.skill.Controller.view.isMine) {

				// Value list 3, where the straight bullet uses 2; the lookup is the same, so
				// "5,8,12" with sManager[3] at 3 gives a base of 12.
				int hitskind = 3;

				string[] sbValue = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[hitskind]), ",");
				float skillValue = 0;
				if (sbValue.GetLength(0) > 1) {
					skillValue = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[hitskind]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[hitskind] )- 1]);
				} else {
					skillValue = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[hitskind]), ",")[0]);
				}

				sbValue = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[hitskind]), ",");
				float buff = 0;
				if (sbValue.GetLength(0) > 1) {
					buff = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[hitskind]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[hitskind]) - 1]);
				} else {
					buff = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[hitskind]), ",")[0]);
				}

				// Same formula as the straight bullet: base 12, status[1] of 100 and buff 50 give
				// 12 + 100 * 50 * 0.01 = 62.
				string p2_dmg = DataConverter.GetInst().e(skillValue + DataConverter.GetInst().d_float(this.skill.Controller.status[1].value[0]) * buff * 0.01f);

				// Damage, sound and heal use target's components; coll and target are the same
				// object here because of the earlier transform check.
				string p1_viewID = target.GetComponent<PlayerController>().SendHitFunc(target.GetComponent<PlayerController>().view.viewID, p2_dmg, 1, this.skill.Controller.apply3());
				if (p1_viewID.Length > 0) { // 데미지가 들어갔을 경우에 흡혈이 되어야 한다.
					float lifeSteal = (DataConverter.GetInst().d_float(p1_viewID) * DataConverter.GetInst().d_float(this.skill.Controller.status[6].value[0])) / 100f;
					if (lifeSteal > 0)
						this.skill.Controller.SendHealFunc(this.skill.Controller.view.viewID, DataConverter.GetInst().e(lifeSteal));
				}


				target.GetComponent<PlayerController>().SendHitSoundFunc(target.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(this.skill.Controller.PlayerInfo[0]), "S", "3", 1);//사운드 플레이
				GameManager.GetInst().FuncAddParticle(19, coll.GetComponent<PlayerController>().rootObj.transform.position, true);
            }



        } else if(coll.CompareTag("Object")){
			// Object targets follow the same steps through MobController, with no team or
			// room-state check; neither branch applies crowd control.
			if (this.skill != null && this.skill.Controller.view.isMine) {
				int hitskind = 3;

				string[] sbValue = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[hitskind]), ",");
				float skillValue = 0;
				if (sbValue.GetLength(0) > 1) {
					skillValue = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[hitskind]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[hitskind] )- 1]);
				} else {
					skillValue = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[hitskind]), ",")[0]);
				}

				sbValue = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[hitskind]), ",");
				float buff = 0;
				if (sbValue.GetLength(0) > 1) {
					buff = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[hitskind]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[hitskind]) - 1]);
				} else {
					buff = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[hitskind]), ",")[0]);
				}

				string p2_dmg = DataConverter.GetInst().e(skillValue + DataConverter.GetInst().d_float(this.skill.Controller.status[1].value[0]) * buff * 0.01f);

				string p1_viewID = target.GetComponent<MobController>().SendHitFunc(target.GetComponent<MobController>().view.viewID,p2_dmg, this.skill.Controller.apply3());
				if (p1_viewID.Length > 0) { // 데미지가 들어갔을 경우에 흡혈이 되어야 한다.
					float lifeSteal = (DataConverter.GetInst().d_float(p1_viewID) * DataConverter.GetInst().d_float(this.skill.Controller.status[6].value[0])) / 100f;
					if (lifeSteal > 0)
						this.skill.Controller.SendHealFunc(this.skill.Controller.view.viewID, DataConverter.GetInst().e(lifeSteal));
				}

				target.GetComponent<MobController>().SendHitSoundFunc(target.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(this.skill.Controller.PlayerInfo[0]), "S", "3", 1);//사운드 플레이
				GameManager.GetInst().FuncAddParticle(19, coll.GetComponent<MobController>().rootObj.transform.position, true);
			}
		}


		// Reached for any contact with target that passed the hasHit check, including on clients
		// that sent nothing.
		Invoke("removeObj", 0.1f);
		hasHit = true;
    }

    void OnEnable() {
        // Lifetime of 2 seconds per activation; hasHit is reset in removeObj rather than here.
        Invoke("removeObj", 2f);
    }
        

    void Update() {
        // LookAt before Translate turns the forward axis toward the point each frame, so a moving
        // hitPosition is followed.
        if (hitPosition != null) {
            transform.LookAt(hitPosition);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        } else {
            // Return needs skill, because removeObj reaches the pool through it.
            if (this.skill != null) {
                removeObj();
            }
        }
    }

    /// <summary>
    /// Cancels both the lifetime and post-hit calls, resets hasHit for reuse and returns the object
    /// to pool slot 4.
    /// </summary>
    void removeObj() {
		CancelInvoke ("removeObj");
		hasHit = false;

        this.skill.pool[4].bulletPool.RemoveItem(gameObject);
    }
}
