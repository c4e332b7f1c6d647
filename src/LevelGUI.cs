/*
 * Displays one level node on the level map: its title, five badge sprites, a lock icon and a
 * background material chosen from the level's status. It reports selections to LevelSelectManager
 * through OnNewSelection and ActivateNewSelection messages, and asks it for the unlock panel.
 * Selection is a toggle kept in isSelected. After a node is deselected by a press, canBeHovered
 * blocks its highlight until the pointer leaves. Bonus and boss nodes unlock themselves here once
 * the player has collected enough badges.
 */
using UnityEngine;

public class LevelGUI : MonoBehaviour 
{
	public UITexture bgSprite;
	public GameObject selector;
	public UISprite locker;
	public UILabel label;
	public Texture availableSprite;
	public Texture unavailableSprite;
	
	private bool isSelected = false;
	
	public LevelSelectManager manager;	
	DataManager dataManager;
	[HideInInspector]public LevelData data;
	
	public TweenScale tweenScale;
	public Collider lockerCollider;
	
	MapNodeStatusType currentStatus;
	
	public TweenScale lockerScaleTween;
	
	PlayerDataManager playerDataManager;
	
	public UISprite chokoBadge;
	public UISprite secretBadge;
	public UISprite hurtBadge;
	public UISprite ephiBadge;
	public UISprite hardcoreBadge;
	
	LocalizationManager localizationManager;
	bool canBeHovered =true;
	
	void Awake()
	{
		playerDataManager = PlayerDataManager.GetInstance();
		dataManager = DataManager.GetInstance();
		localizationManager = dataManager.getLocalizationManager();
	}
	
	public void Activate(MapNodeStatusType status, LevelData data, int worldId, int levelIdUnlocked)
	{
		// When this node is the level just unlocked, the unlock is saved and the status re-read
		// before the manager is told about the new selection and the node is highlighted. In both
		// branches the status is re-read from PlayerDataManager, so the passed status is not used.
		if(levelIdUnlocked == data.id)
		{
			playerDataManager.UnlockLevel(worldId, levelIdUnlocked);
			Activate (playerDataManager.GetPlayerLevelStatus(worldId, levelIdUnlocked).status, data, worldId);
			manager.SendMessage("ActivateNewSelection", data);
			GraphicalSelect (true);
		}
		else
		{
			Activate(playerDataManager.GetPlayerLevelStatus(worldId, data.id).status, data, worldId);
		}
	}
	
	public void Activate(MapNodeStatusType status, LevelData data, int worldId)
	{
		this.data = data;
		currentStatus = status;
		label.text = data.title;
		selector.SetActive(false);
		
		// get current status to load valid sprites
		PlayerMapLevelStatus levelStatus = playerDataManager.GetPlayerLevelStatus(worldId, data.id);
		
		if (levelStatus != null && levelStatus.badges != null)
		{	
			
			// badges[0] to badges[4] drive the five badge sprites, using the plain name when
			// earned and the -grey name otherwise.
			chokoBadge.spriteName = (levelStatus.badges[0]) ? "[TEX]-[GUI]-Badge-Gratrok" : "[TEX]-[GUI]-Badge-Gratrok-grey";
			secretBadge.spriteName = (levelStatus.badges[1]) ? "[TEX]-[GUI]-Badge-Loumi" : "[TEX]-[GUI]-Badge-Loumi-grey";
			hurtBadge.spriteName = (levelStatus.badges[2]) ? "[TEX]-[GUI]-Badge-Marcus" : "[TEX]-[GUI]-Badge-Marcus-grey";
			ephiBadge.spriteName = (levelStatus.badges[3]) ? "[TEX]-[GUI]-Badge-Ephi" : "[TEX]-[GUI]-Badge-Ephi-grey";
			hardcoreBadge.spriteName = (levelStatus.badges[4]) ? "[TEX]-[GUI]-Badge-Vipkrad" : "[TEX]-[GUI]-Badge-Vipkrad-grey";
		}
		
		//check for bonus unlock
		if(data.levelType != LevelType.LEVEL)
		{
			// A badgeAmount of -1 never unlocks a level this way. Otherwise a bonus level unlocks
			// once the badge count reaches badgeAmount, and a boss level also needs level 2 of its
			// world completed once. For example, badgeAmount 10 with 12 badges unlocks a bonus
			// level.
			if(data.badgeAmount != -1 && data.badgeAmount <= playerDataManager.globalData.nbBadges)
			{
				
			
				if(data.levelType != LevelType.BOSS || (data.levelType == LevelType.BOSS && playerDataManager.GetPlayerLevelStatus(data.worldId, 2).completedOnce))
				{
					currentStatus = status = MapNodeStatusType.AVAILABLE;
					playerDataManager.UnlockLevel(worldId, data.id);
				}
			}
		}
		
		// For available and locked nodes, the status switch below overrides the lock icon set
		// here.
		switch(data.levelType)
		{
		case LevelType.LEVEL:
			locker.enabled = false;
			break;
			
		case LevelType.BOSS:
		case LevelType.BONUS:
			locker.enabled = true;
			break;
		}
		
		switch (status) 
		{
		case MapNodeStatusType.AVAILABLE:
			locker.enabled = false;
			
			// check if level before has been completed
			bool previousLevelCompleted = true;
			// A regular level that is available but whose previous level was never completed still
			// gets the unavailable material. Bonus and boss levels, and level 0, keep the
			// available one.
			if(data.id > 0)
			{
				PlayerMapLevelStatus previousLevelStatus = playerDataManager.GetPlayerLevelStatus(worldId, data.id-1);
				if(!previousLevelStatus.completedOnce)
				{
					if(data.levelType == LevelType.LEVEL)
					{
						previousLevelCompleted = false;
					}
				}
			}
			
			if(previousLevelCompleted)
			{
				bgSprite.material = Resources.Load ("Map/" + data.availableMatToApply, typeof(Material)) as Material;
				bgSprite.mainTexture = bgSprite.material.mainTexture;
			}
			else
			{
				bgSprite.material = Resources.Load ("Map/" + data.unavailableMatToApply, typeof(Material)) as Material;
				bgSprite.mainTexture = bgSprite.material.mainTexture;
			}
			break;
			
		case MapNodeStatusType.LOCKED:
			locker.enabled = true;
			bgSprite.material = Resources.Load ("Map/" + data.unavailableMatToApply, typeof(Material)) as Material;
			bgSprite.mainTexture = bgSprite.material.mainTexture;
			break;
		}
	}
	
	public void OnLockedLevelPress()
	{
		if(isSelected)
		{
			manager.DisplayUnlockPanel();
		}
	}
	
	public void OnPressLevel()
	{
		// Each press toggles selection and notifies the manager. A locked node enables
		// lockerCollider only while selected, which is what lets OnLockedLevelPress open the
		// unlock panel.
		isSelected = !isSelected;
		manager.SendMessage("OnNewSelection", data);
		tweenScale.Play(isSelected);
		
		if(isSelected)
			GraphicalSelect(isSelected);
		
		if(currentStatus == MapNodeStatusType.LOCKED)
		{
			lockerCollider.enabled = isSelected;
			PlayLockerScale (isSelected);
		}
		
		
		// Deselecting by a press sets canBeHovered to false, so the highlight stays off until
		// OnHoverOut resets it, even though the pointer is still over the node.
		if(canBeHovered)
		{
			if(!isSelected)
			{
				canBeHovered = false;
			}
			
			GraphicalSelect(isSelected);
		}
	}
	
	void PlayLockerScale(bool b)
	{
	}
	
	public void OnHover()
	{
		
		if(!isSelected && canBeHovered)
		{
			GraphicalSelect(true);
		}
	}
	
	public void OnHoverOut()
	{
		
		if(!isSelected)
		{
			canBeHovered = true;
			GraphicalSelect(false);
		}
	}
	
	void GraphicalSelect(bool b)
	{		
		selector.SetActive(b);
	}
	
	public void Deselect()
	{
		// Clears the selection without notifying the manager. For a locked node, lockerCollider is
		// turned off because isSelected is now false.
		isSelected = false;
		GraphicalSelect(false);
		tweenScale.Play(false);
		PlayLockerScale (false);
		if(currentStatus == MapNodeStatusType.LOCKED)
		{
			lockerCollider.enabled = isSelected;
		}
	}
}
