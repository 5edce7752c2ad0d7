/*
 * Runs a scripted baseball tutorial as a sequence of text pages in tutTexts, indexed by tutStep,
 * with panels, buttons and cards switched on and off as the steps go by. UI handlers act only at
 * particular steps and move forward through nextStep. Placing a card into plPanel at step 2 makes
 * UpdateGame show "Hit!" and go to step 3. OnHit at step 5 moves to step 6 and makes the first
 * tutorial card draggable, and each later drop enables the next card. runBases puts a runner on
 * second and redraws the field. Pressing next at step 14 loads scene 0.
 */
using UnityEngine;
using UnityEngine.UI;


public class TutorialController : MonoBehaviour {

    [SerializeField] GameObject panel;
    [SerializeField] GameObject plPanel;
    [SerializeField] GameObject hand;
    [SerializeField] GameObject move;
    [SerializeField] GameObject button;
    [SerializeField] GameObject button2;
    [SerializeField] GameObject field;
    [SerializeField] GameObject next;
    [SerializeField] GameObject result;
    [SerializeField] GameObject hittext;
    [SerializeField] GameObject status;
    [SerializeField] GameObject hitzone1;
    [SerializeField] GameObject hitzone2;
    [SerializeField] GameObject hitcontinue;
    [SerializeField] Sprite[] baseImages;
    [SerializeField] GameObject innPanel;
    [SerializeField] GameObject innButton;
    [SerializeField] GameObject innMarker;

    //Tutorial Pages
    [SerializeField] GameObject[] tutTexts;

    [SerializeField] GameObject tutPanel1;
    [SerializeField] GameObject tutPanel2;
    [SerializeField] GameObject tutNextButton1;
    [SerializeField] GameObject tutPrevButton1;
    [SerializeField] GameObject tutNextButton2;
    [SerializeField] GameObject tutPrevButton2;
    [SerializeField] GameObject[] tutCards;

    /// <summary>
    /// Starts at -1 and is set to 0 by OnHit once the first card becomes draggable; dropCard
    /// increments it before using it as a card index.
    /// </summary>
    private int numDropped = -1;

    private int playerScore = 0;
    private int aiScore = 0;
    private int strikes = 0;
    private int outs = 0;

    /// <summary>
    /// Index into tutTexts of the page now shown; nextStep raises it to at most 14, so tutTexts
    /// needs at least 15 entries.
    /// </summary>
    private int tutStep = 0;

    /// <summary>
    /// Compared with startInn to decide whether runs go to the player (equal) or the AI
    /// (different).
    /// </summary>
    private bool inn = true;
    private int inning = 1;
    private bool startInn = true;

    private int max_innings = 9;

    /// <summary>
    /// One character per base (first, second, third), '1' for occupied and '0' for empty;
    /// updateBaseImage reads these as bits.
    /// </summary>
    private char[] bases = new char[]{'0','0','0'};

    private void Start() {
    }

    private void updateScore() {
        status.GetComponent<Text>().text = "Score: " + playerScore + " - " + aiScore + "\nStrikes: " + strikes + "\nOuts: " + outs;
    }

    public void UpdateGame(){
        // Acts only at step 2 and only after something has become a child of plPanel, so earlier
        // or later calls do nothing.
        if(plPanel.transform.childCount > 0 && tutStep ==2){
            panel.SetActive(true);
            button.SetActive(false);
            result.SetActive(true);
            result.GetComponent<Text>().text = "Hit!";
            button2.SetActive(true);
            
            tutPanel1.SetActive(false);
            tutPanel2.SetActive(true);

            nextStep();
        }
    }

    public void OnHit(){

        if (tutStep == 5){
            plPanel.SetActive(false);
            panel.SetActive(false);
            button2.SetActive(false);
            result.SetActive(false);
            hitzone1.SetActive(true);
            hitcontinue.SetActive(true);
            tutPanel1.SetActive(true);
            tutPanel2.SetActive(false);

            nextStep();
            tutPrevButton1.SetActive(false);

            // The card gets its DraggableTut at run time and is handed this object as
            // tutController, which lets it call back into this controller.
            tutCards[0].AddComponent(typeof(DraggableTut));
            tutCards[0].GetComponent<DraggableTut>().tutController = gameObject;
            tutCards[0].GetComponent<Image>().color = Color.white;
            numDropped = 0;




        }
    }

    public void runBases(){ //run bases
        hitzone2.SetActive(true);
        hittext.SetActive(true);

        // The argument is not read; advanceRunners always sets a single runner on second and
        // labels the hit "Double".
        advanceRunners(2);
        updateBaseImage();
        next.SetActive(true);

        tutPanel2.SetActive(true);
        tutPanel1.SetActive(false);

        nextStep();
        tutPrevButton2.SetActive(false);
        tutNextButton2.SetActive(true);

        hitcontinue.SetActive(false);
    }

    private void advanceRunners(int run){
        bases[0] = '0';
        bases[1] = '1';
        bases[2] = '0';

        hittext.GetComponent<Text>().text = "Double";
 
    }

    private void addScore(int runs){
        // With startInn true, runs go to the player while inn is true and to the AI after
        // advanceInning sets inn to false.
        if (inn == startInn){
            playerScore += runs;
        }
        else{
            aiScore += runs;
        }

    }

    public void advanceInning(){
        innPanel.SetActive(true);
        if (inn == startInn){
            inn = false;
        }
        else{
            inn = true;
        }
    }

    public void closeInnPanel(){
        // Hides the inning panel while inning is within max_innings (9); past that the tutorial
        // ends by loading scene 0.
        if (inning <= max_innings){
            innPanel.SetActive(false);
            tutPanel1.SetActive(true);
        }
        else{
            UnityEngine.SceneManagement.SceneManager.LoadScene(0); //End of Tutorial
        }
    }

    private void updateBaseImage(){
        // Builds a sprite index from the three bases as bits worth 1, 2 and 4, giving 0 to 7. A
        // runner on second only ('0','1','0') gives 0 + 2 + 0 = 2, so baseImages needs eight
        // sprites.
        int first = (int)char.GetNumericValue(bases[0]);
        int second = 2 * (int)char.GetNumericValue(bases[1]); //2nd 
        int third = 4 * (int)char.GetNumericValue(bases[2]); //3rd

        field.GetComponent<SpriteRenderer>().sprite = baseImages[first + second + third];
    }

    private bool isHit(int cardNum, int prob){
        return (cardNum + prob).ToString().Contains("2");
    }

    public void nextStep(){
        // At step 14 the tutorial has no further page, so pressing next leaves the scene instead
        // of advancing.
        if (tutStep < 14){
                // This test runs before the increment, so the prev/next buttons of panel 1 are
                // hidden when leaving page 6 for page 7.
                if(tutStep == 6){
                    tutNextButton1.SetActive(false);
                    tutPrevButton1.SetActive(false);
                }
                else{
                    tutPrevButton1.SetActive(true);
                    tutPrevButton2.SetActive(true);
                }
                
                tutTexts[tutStep].SetActive(false);
                tutStep++;
                tutTexts[tutStep].SetActive(true);

                //unavailable due to pitching
                if(tutStep == 2){
                    tutNextButton1.SetActive(false);
                }
                if(tutStep == 5){
                    tutNextButton2.SetActive(false);
                }
        }
        else{
            UnityEngine.SceneManagement.SceneManager.LoadScene(0); //End of Tutorial
        }
    }

    /// <summary>
    /// Goes back one page and shows both next buttons again. The previous buttons are hidden on
    /// pages 0, 3 and 7, so stepping back cannot go past those points.
    /// </summary>
    public void backStep(){
        tutTexts[tutStep].SetActive(false);
        tutStep--;
        tutTexts[tutStep].SetActive(true);

        tutNextButton1.SetActive(true);
        tutNextButton2.SetActive(true);

        if(tutStep == 0 || tutStep == 3 || tutStep == 7){
            tutPrevButton1.SetActive(false);
            tutPrevButton2.SetActive(false);

        }
    }


    public void dropCard(){
        // OnHit sets numDropped to 0 with tutCards[0], so each drop enables the next card; cards 0
        // to 3 are the only ones handled.
        numDropped++;
        Debug.Log(numDropped);
        if (tutStep > 5 && numDropped < 4){
            tutCards[numDropped].AddComponent(typeof(DraggableTut));
            tutCards[numDropped].GetComponent<Image>().color = Color.white;
            tutCards[numDropped].GetComponent<DraggableTut>().tutController = gameObject;
        }
    }
}
