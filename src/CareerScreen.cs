/*
 * Shows the career races as a horizontal row of buttons, lets the player pick an unlocked race,
 * and previews that race's opponent cars in the scene before passing the choice on to the garage.
 * Show picks the current race, rebuilds the buttons and starts ClearCars. ClearCars removes the
 * old preview cars, waits a frame, then calls UpdateCars to spawn new ones and write their ids and
 * bot names into GameController.gameConfigData. StorageController.LastCompletedCareerRace sets the
 * unlock rule throughout: races up to one past it can be chosen, and later ones open
 * CompletePrevRacesPanel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CareerScreen : BaseScreen
{
    /// <summary>
    /// Set by the first instance to wake; any later CareerScreen destroys its own GameObject in
    /// Awake.
    /// </summary>
    public static CareerScreen instance;
    public CareerUnit[] CareerUnits;
    public CareerUnit currentUnit;
    public GameObject CareerButtonPrefab;
    public Transform[] CarsPivots;

    public RectTransform scrollContent;

    public GameObject CompletePrevRacesPanel;

    private List<CareeButtonItem> PrevievBtns = new List<CareeButtonItem>();
    private List<GameObject> PrevievCars = new List<GameObject>();

    public int currentIndex = 0;

    public Text RaceNumberLabel;

    public Sprite Completed;
    public Sprite Current;
    public Sprite Closed;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {

    }

    void CreateCareerButtons()
    {
        // Removes each previous button's listeners and destroys it before the row is rebuilt;
        // entries that are already destroyed compare equal to null and are skipped.
        for (int i = PrevievBtns.Count - 1; i >= 0; i--)
        {
            if (PrevievBtns[i] != null)
            {
                PrevievBtns[i].GetComponent<Button>().onClick.RemoveAllListeners();
                Destroy(PrevievBtns[i].gameObject);
            }
        }

        // The content is one prefab width per race, so 10 races with a width of 200 give 2000, and
        // button i is placed at x = i × 200.
        scrollContent.sizeDelta = new Vector2(CareerUnits.Length * CareerButtonPrefab.GetComponent<RectTransform>().sizeDelta.x, scrollContent.sizeDelta.y);

        for (int i = 0; i < CareerUnits.Length; i++)
        {
            CareeButtonItem tempButton = Instantiate(CareerButtonPrefab).GetComponent<CareeButtonItem>();
            tempButton.transform.SetParent(scrollContent.transform);
            tempButton.transform.localScale = new Vector3(1, 1, 1);
            tempButton.GetComponent<RectTransform>().anchoredPosition = new Vector2((i) * CareerButtonPrefab.GetComponent<RectTransform>().sizeDelta.x, 0);
            tempButton.SetNumber(i + 1);
            PrevievBtns.Add(tempButton);

            // Copied on each pass so every listener passes its own race index rather than the loop
            // variable's final value.
            int index = i;
            tempButton.GetComponent<Button>().onClick.AddListener(()=> {

                        OnCareerBtnClick(index);
                        
                        });

            // With LastCompletedCareerRace = 2, buttons 0–2 are marked completed, button 3 is
            // current and sets the label to "Race #4", and buttons 4 and up are closed.
            if (i > StorageController.LastCompletedCareerRace + 1)
            {
                tempButton.MarkAsClosed(Closed);
            }
            else if (i == StorageController.LastCompletedCareerRace + 1)
            {
                RaceNumberLabel.text = "Race #" + (i + 1);
                tempButton.MarkAsCurrent(Current);
            }
            else
            {
                tempButton.MarkAsCompleted(Completed);
            }
        }
    }

    void OnCareerBtnClick(int index)
    {
        print(index);
        currentIndex = index;

        // Uses the same unlock rule as the buttons: any index up to LastCompletedCareerRace + 1 is
        // playable. A locked choice still sets currentIndex and the label, and OnPlayBtn checks
        // the rule again.
        if (index < StorageController.LastCompletedCareerRace + 2)
        {
            currentUnit = CareerUnits[currentIndex];
            StartCoroutine(ClearCars());
        }
        else
        {
            CompletePrevRacesPanel.SetActive(true);
        }

        RaceNumberLabel.text = "Race #" + (currentIndex + 1);
    }

    void UpdateCars()
    {

        // Spawns one random car for each entry in currentUnit.cars at the matching CarsPivots
        // slot, so CarsPivots needs at least that many entries. Each preview car is held by the
        // e-brake, with its controller and weapons disabled.
        GoodItem[] tempCars = new GoodItem[currentUnit.cars.Length];

        // This is the same array as currentUnit.cars, so the chosen ids replace the unit's own
        // entries as well as going into the game config.
        string[] tempCarsIndexes = currentUnit.cars;
        string[] tempNames = new string[currentUnit.cars.Length];

        for (int i = 0; i < tempCars.Length; i++)
        {
            tempCars[i] = DataModel.instance.GetRandomCar();
            GameObject TempCar = (GameObject)Instantiate(tempCars[i].prefab, CarsPivots[i].position, CarsPivots[i].rotation);
            TempCar.GetComponent<VehicleParent>().SetEbrake(10f);
            TempCar.GetComponent<CarController>().enabled = false;
            TempCar.GetComponent<CarWeaponManager>().enabled = false;
            PrevievCars.Add(TempCar);
            tempCarsIndexes[i] = tempCars[i].id;
            tempNames[i] = DataModel.instance.GetFreeRandomBotName();
        }

        GameController.gameConfigData.CarIDs = tempCarsIndexes;
        GameController.gameConfigData.PlayerNames = tempNames;
    }

    IEnumerator ClearCars(bool createNewCars = true)
    {
        for (int i = PrevievCars.Count - 1; i >= 0; i--)
        {
            if (PrevievCars[i] != null)
            {
                Destroy(PrevievCars[i]);
            }
        }
        // Destroy takes effect at the end of the frame, so waiting one frame removes the old cars
        // before new ones spawn at the same pivots.
        yield return null;

        if (createNewCars)
        {
            UpdateCars();
        }
    }

    public override void Show()
    {
        base.Show();

        // Selects the current race, the one after the last completed; the last race once all are done.
        currentIndex = Mathf.Min(StorageController.LastCompletedCareerRace + 1, CareerUnits.Length - 1);
        currentUnit = CareerUnits[currentIndex];

        CreateCareerButtons();

        StartCoroutine(ClearCars(true));
    }

    public override void Hide()
    {
        base.Hide();
        // Passing false only clears the preview cars and spawns none.
        StartCoroutine(ClearCars(false));
    }

    public void OnBackBtn()
    {
        ScreenManager.instance.ShowPreviousScreen();
    }

    public void OnPlayBtn()
    {
        if(currentIndex > StorageController.LastCompletedCareerRace + 1)
        {
            CompletePrevRacesPanel.SetActive(true);
        }
        else
        {
            // The race index joins the car ids and bot names that UpdateCars already wrote into
            // gameConfigData, before the garage opens.
            GameController.gameConfigData.careerIndex = currentIndex;

            ScreenManager.instance.ShowScreen(ScreenManager.instance.GarageScreen);
        }
    }

    public void HideCompletePrevPanel()
    {
        CompletePrevRacesPanel.SetActive(false);
    }
}
