using UnityEngine;

/// <summary>
/// One pooled animal; its prefab sets the type, extra, health, reward, damage and whether it can be
/// provoked.
/// </summary>
public class KTEnemy : MonoBehaviour {

	public Constants.EnemyType type;
	public Constants.ExtraType extra;
	public int health;
	public int reward;
	public int damage;
	public bool canProvoke;
	private int currentHealth;
	private bool isSafe;
	private Constants.EnemyState state = Constants.EnemyState.kEnemyFree;

	/// <summary>
	/// Back to the pool: free, hidden, attacks cancelled.
	/// </summary>
	public void Reset(){
		CancelInvoke();
		state = Constants.EnemyState.kEnemyFree;
		gameObject.SetActive(false);
	}

	public void Init(){
		currentHealth = health;
		state = Constants.EnemyState.kEnemyIdle;
	}

	public bool IsFree(){
		return state == Constants.EnemyState.kEnemyFree;
	}

	public bool IsDead(){
		return state == Constants.EnemyState.kEnemyDead;
	}

	public bool CanProvoke(){
		return canProvoke;
	}

	public void Provoked(){
		state = Constants.EnemyState.kEnemyAttacking;
		InvokeRepeating("Attack",1.0f,1.0f);
	}

	private void Attack(){
		if(state == Constants.EnemyState.kEnemyAttacking && GameController.SharedController().CanInteract){
			GameController.SharedController().ApplyPlayerDamage(damage);
		}
	}

	/// <summary>
	/// The player's shot: takes the strength off the health; at 0 the animal dies and the kill
	/// counts, once.
	/// </summary>
	public void Hit(){
		if(state == Constants.EnemyState.kEnemyDead || state == Constants.EnemyState.kEnemyFree)
			return;
		currentHealth -= Controller.GetStrength();
		if(currentHealth <= 0){
			state = Constants.EnemyState.kEnemyDead;
			CancelInvoke();
			GameController controller = GameController.SharedController();
			Controller.UpdateKills(controller.GetEnemyTypeNumber(type),1);
			Controller.UpdateCurrency(reward);
			controller.UpdateData(reward,type,extra);
		}
	}

	public void Remove(){
		GameController.SharedController().ReduceEnemies(this);
	}

	public Constants.EnemyType Type{
		get{ return type; }
	}

	public bool IsSafe{
		get{ return isSafe; }
		set{ isSafe = value; }
	}
}
