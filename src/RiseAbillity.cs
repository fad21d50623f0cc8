/*
 * Manages the animal's growth stages in riseizable: which one is selected, which are bought, and
 * applying a stage's model, mouth point and allowed abilities. Start loads the selection and
 * bought flags from PlayerPrefs, using keys built from the class type name, then applies the stage
 * through SetCustom. A change of saved stage outside the menu reports mission progress. The last
 * stage is a ghost form that hides listed objects and disables grab, eat and drink, while
 * GhostAlly is shown only at stage 0.
 */
using UnityEngine;
using LANRIDOR;

public class RiseAbillity : Ability {

    public GameObject startModel;
    /// <summary>
    /// Index into riseizable, saved under "Riseizable_&lt;type&gt;_selected".
    /// </summary>
    public int selected= 0;

    public CustomizeAbillity customizeAbillity;
    
    GrabAbility grabAbility;

    public GameObject[] ghostDeactiveteAbility;

    public Riseizable[] riseizable;
    HowlAbility howlAbility;
    MakeChildAbility makeChildAbility;
    EatAbility eatAbility;
    DrinkAbility drinkAbility;


    public bool ghostActive = false;

    void Update()
    {
    }
  
    protected override void Start() {
		base.Start ();       
        customizeAbillity = GetAbility<CustomizeAbillity>();
        grabAbility = GetAbility<GrabAbility>();
        howlAbility = GetAbility<HowlAbility>();
        eatAbility = GetAbility<EatAbility>();
        drinkAbility = GetAbility<DrinkAbility>();
        makeChildAbility = GetAbility<MakeChildAbility>();
        CheckGhostPartner();

        // Only the player loads bought flags, where any non-zero value means bought. Stage 0 is
        // always owned. Other animals read the same type-based selected key, so they take the
        // saved stage for this type.
        if (animal == Player.Instance)
        {
            selected =PlayerPrefs.GetInt("Riseizable_" + this.GetType() +"_selected");

            riseizable[0].bought = true;

            for (int i = 1; i < this.riseizable.Length; i++)
            {
                this.riseizable[i].bought = PlayerPrefs.GetInt("Riseizable_" + this.GetType () + "_" + i + "_bought")==0 ? false : true;
                
            }
        }
        else
        {
            selected=PlayerPrefs.GetInt("Riseizable_" + this.GetType() +"_selected");
        }

        this.SetCustom(selected);
	}

    /// <summary>
    /// The selection saved before the change is read first so it can be compared after saving. An
    /// index past the array skips applying the stage but still saves and compares.
    /// </summary>
    public virtual void SetCustom(int set)
    {
        int selectedBefore = PlayerPrefs.GetInt("Riseizable_" + this.GetType() + "_selected");
        if (set < this.riseizable.Length)
        {
            selected = set;
            GameObject model = this.riseizable[selected].model;
            this.grabAbility.mouth = this.riseizable[selected].mouthPositionRise;
            // When food is held, Act is called on the grab ability right after its mouth point
            // changes.
            if (this.grabAbility.foodInMouth != null)
            {
                this.grabAbility.Act();

            }

            if (this.riseizable[selected].changeModel == true)
            {
                // Two modes: toggle the stage models in place, or clone the stage model at
                // startModel's position, rotation, parent and scale and make the clone the new
                // startModel.
                if (this.riseizable[selected].changeByInstantiating == false)
                {
                    foreach (Riseizable stage in this.riseizable)
                    {
                        stage.model.SetActive(false);
                    }
                    this.riseizable[selected].model.SetActive(true);
                }
                else if (this.riseizable[selected].model == null)
                {
                    Debug.Log("There is no model!");
                }
                else
                {
                    GameObject newModel = Instantiate(this.riseizable[selected].model, this.startModel.transform.position, this.startModel.transform.rotation);
                    newModel.transform.parent = this.startModel.transform.parent;
                    newModel.transform.localScale = this.startModel.transform.localScale;
                    this.startModel.SetActive(false);
                    this.startModel = newModel;
                    model = newModel;
                }
            }
            // The animator and size are taken from whichever model is now in use.
            animal.animator = model.GetComponentInChildren<Animator>();
            animal.GetSize();
            this.customizeAbillity.startModel = model;
            // The customization is reapplied for every stage except the last.
            if (this.selected < this.riseizable.Length-1)
            {
                this.customizeAbillity.SetCustom(customizeAbillity.selected);

            }
            if(this.riseizable[selected].canHowl == false)
            {
                howlAbility.AddDeactivator(this);
            }
            else
            {
                howlAbility.RemoveDeactivator(this);
            }

            if (this.riseizable[selected].canHowl == false)
            {
                howlAbility.AddDeactivator(this);
            }
            else
            {
                howlAbility.RemoveDeactivator(this);
            }

            // Making children is blocked by adding this as a deactivator when the stage does not
            // allow it, and released otherwise.
            if(this.riseizable[selected].canMakeChild == false)
            {
                makeChildAbility.AddDeactivator(this);
            }
            else
            {
                makeChildAbility.RemoveDeactivator(this);
            }

            // Only the last stage turns on ghost form.
            if (selected == riseizable.Length - 1)
            {
                SetGhost(true);
            }
            else
            {
                SetGhost(false);
            }
            CheckGhostPartner();
        }
        SavePlayerPrefs();
        //Mission progress

     
        int selectedNow = PlayerPrefs.GetInt("Riseizable_" + this.GetType() + "_selected");
	// Progress is reported only outside the menu when the saved value changed; SavePlayerPrefs
	// writes only for the player ability, so other animals never trigger it.
	if(selectedBefore != selectedNow && inMenu == false)
        {
			Mission.Progress(TaskType.Grow, 1);
			MissionManager.Instance.NextLevelMission();

        }

    }

		public void Restart()
		{
				PlayerPrefs.SetInt("alliesCount", 0);	
				PlayerPrefs.SetInt("childsCount", 0);	
				PlayerPrefs.SetInt("grownChildsCount", 0);	
				
		}

	
    /// <summary>
    /// A purchase happens only when the stage is not owned and GameManager.Buy succeeds; it is then
    /// selected and applied. Otherwise the current selection is reapplied and false is returned, so
    /// choosing an owned stage does not select it here.
    /// </summary>
    public virtual bool BuyCustom(int index)
    {
        Riseizable stage = this.riseizable[index];
        if (stage.bought == false && LANRIDOR.GameManager.Instance.Buy(stage.price) == true)
        {
            stage.bought = true;
            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", "Wolf rise" + index);
            this.selected = index;
            this.SetCustom(this.selected);
            return true;
        }
        this.SetCustom(this.selected);
        return false;
    }

    /// <summary>
    /// Clears the bought flags of stages 1 and up, returns to stage 0 and saves.
    /// </summary>
    public void ResetRise()
    {
        for (int i = 1; i < this.riseizable.Length; i++)
        {
            this.riseizable[i].bought = false;
            this.selected = 0;
            this.SetCustom(this.selected);


        }
        
        SavePlayerPrefs();
    }

    /// <summary>
    /// Ghost form hides every listed object and adds this as a deactivator to grab, eat and drink;
    /// leaving it reverses both steps.
    /// </summary>
    void SetGhost(bool activeGhost)
    {
        for (int i = 0; i < ghostDeactiveteAbility.Length; i++)
        {
            ghostDeactiveteAbility[i].gameObject.SetActive(!activeGhost);
        }
        if(activeGhost == true)
        {
            grabAbility.AddDeactivator(this);
            eatAbility.AddDeactivator(this);
            drinkAbility.AddDeactivator(this);
            

        }
        else
        {
            grabAbility.RemoveDeactivator(this);
            eatAbility.RemoveDeactivator(this);
            drinkAbility.RemoveDeactivator(this);
        }
    }

    /// <summary>
    /// At stage 0, when not yet shown, GhostAlly is enabled and placed 1 to 1.5 units from the
    /// player on both x and z. At any other stage it is hidden.
    /// </summary>
    void CheckGhostPartner()
    {
        if (ghostActive == false && GhostAlly.Instance != null)
        {
            if (selected == 0)
            {
                GhostAlly.Instance.gameObject.SetActive(true);
                GhostAlly.Instance.gameObject.transform.position =
                    Player.Instance.transform.position +
                    new Vector3(Random.Range(1,1.5f), 0, Random.Range(1, 1.5f));
                ghostActive = true;
            }    
          
        }
        else
        {
            if (selected !=0 && GhostAlly.Instance != null)
            {
                GhostAlly.Instance.gameObject.SetActive(false);
                ghostActive = false;

            }
        }
    }

    /// <summary>
    /// Only the player's ability saves. Stage 0's bought flag is not written because Start always
    /// sets it.
    /// </summary>
    public void SavePlayerPrefs()
    {
        if (playerAbility == true)
        {
            PlayerPrefs.SetInt("Riseizable_" + this.GetType() + "_selected", this.selected);
            for (int i = 1; i < this.riseizable.Length; i++)
            {
                PlayerPrefs.SetInt("Riseizable_" + this.GetType() + "_" + i + "_bought", this.riseizable[i].bought == true ? 1 : 0);
            }
        }
    }
}
