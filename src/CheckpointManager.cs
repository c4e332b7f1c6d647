using UnityEngine;

/// <summary>
/// Keeps the checkpoint the player respawns at: the start checkpoint until another one is
/// reached. It also keeps the run's coin count at that moment, so coins picked after the
/// checkpoint (which it puts back) are counted again, not twice.
/// </summary>
public class CheckpointManager : MonoBehaviour
{
	static CheckpointManager instance;

	public Checkpoint startCheckpoint;
	public CoinManager coinManager;
	private Checkpoint currentCheckpoint;
	private int coinsAtCheckpoint;

	public static CheckpointManager GetInstance()
	{
		if (instance == null)
			instance = FindObjectOfType(typeof(CheckpointManager)) as CheckpointManager;
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Without a wired start checkpoint, the one named as Checkpoint names it.
		if (startCheckpoint == null)
		{
			foreach (Checkpoint cp in FindObjectsOfType<Checkpoint>())
			{
				if (cp.gameObject.name == "[LD]Checkpoint-Start" || cp.gameObject.name == "[LD]Checkpoint Start")
					startCheckpoint = cp;
			}
		}
		if (coinManager == null)
			coinManager = FindObjectOfType(typeof(CoinManager)) as CoinManager;
		if (currentCheckpoint == null)
			currentCheckpoint = startCheckpoint;
	}

	public void SetCurrentCheckpoint(Checkpoint checkpoint)
	{
		currentCheckpoint = checkpoint;
		coinsAtCheckpoint = coinManager.NbCoin;
	}

	public Checkpoint CurrentCheckpoint {
		get { return currentCheckpoint; }
	}

	public int CoinsAtCheckpoint {
		get { return coinsAtCheckpoint; }
	}
}
