/*
 * Runs one round of a fill-in-the-operator puzzle. OnCreateLevel builds a random infix expression
 * from the level factor, evaluates it, and lays out number tiles and operator tiles with some
 * operators blanked; it keeps the operands separately in mInput. Each OnAnswerClicked call fills
 * the first blank tile. When no blank remains, the chosen operators are put back between the
 * operands and the rebuilt expression is evaluated the same way: a matching value scores and
 * advances, while a mismatch costs points and flashes the background. Evaluation converts infix to
 * postfix with an operator stack, then reduces the postfix list in place. OnClearLevel must run
 * between rounds, because mInput, mOpTiles and the spawned tiles otherwise carry over.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Arithmetic operator game
/// </summary>
public class ArithmeticGameController : GameController
{
    public GameObject mQuestionTilePrefab;
    public GameObject mQuestionBlankTilePrefab;
    public GameObject mAnswerPanel;
    public GameObject mExamplePanel;
    public GameObject mMultiplyAnswerButton;
    public GameObject mDivisionAnswerButton;

    /// <summary>
    /// Operands of the current question in order; the player's operators are inserted between them
    /// once every blank is filled, so it must be cleared before the next question.
    /// </summary>
    private List<string> mInput = new List<string>();

    /// <summary>
    /// Operator tiles from left to right; a tile's position in this list is the operator's position
    /// between operands.
    /// </summary>
    private List<ArithmeticOpTile> mOpTiles = new List<ArithmeticOpTile>();

    private bool mTouchEnabled;
    /// <summary>
    /// Set by CreateArithmetic only for two-operand questions that allow multiplication; decides
    /// whether the * and / answer buttons are shown.
    /// </summary>
    private bool mMultiplyUsed;
    private bool mDivisionUsed;

    /// <summary>
    /// Index of the blank tile the next answer fills; it equals mOpTiles.Count once no blank is
    /// left.
    /// </summary>
    private int mCurrentAnsweredIndex = 0;

    /// <summary>
    /// Value of the generated expression, which the player's operators must reproduce.
    /// </summary>
    private int mQuestionResult = 0;

    private void Awake()
    {
        GetComponent<Image>().color = GameConfig.gDefaultGameBgColor;
        // Hides the answer panel and empties the example panel before any question is created.
        OnClearLevel();
    }

    public override int OnGetGameMaxTime()
    {
        return GameConfig.gDefaultGameTime;
    }

    public override void OnGameStart(int gamelevel)
    {
        base.OnGameStart(gamelevel);
    }

    public override void OnGameStop()
    {
    }

    public override void OnGamePause()
    {
    }

    public override void OnGameResume()
    {
    }

    public override void OnClearLevel()
    {
        mTouchEnabled = false;
        mAnswerPanel.gameObject.SetActive(false);
        mOpTiles.Clear();

        mInput.Clear();

        foreach (Transform child in mExamplePanel.transform)
        {
            Destroy(child.gameObject);
        }
    }

    public override List<LevelGameFactorList> GetLevelFactorListTable()
    {
        return new List<LevelGameFactorList>
        {
            new LevelGameFactorList(1, new GameFactor[]{
                new GameFactor(1, 2, 1, 1, 5, 1, 1, 1, 1, 1, 1),
                new GameFactor(30, 3, 1, 1, 10, 1, 1, 1, 1, 1, 1)
            }),
            new LevelGameFactorList(12, new GameFactor[]{
                new GameFactor(1, 2, 1, 1, 5, 1, 1, 1, 1, 1, 1),
                new GameFactor(20, 3, 1, 1, 10, 1, 1, 1, 1, 1, 1)
            }),
        };
    }

    public override void OnCreateLevel(int step, GameFactor factor)
    {
        // factor.i1 is the operand count, i2 == 1 allows * and /, and i3 and i4 bound the operand
        // values.
        List<string> expression = CreateArithmetic(factor.i1, factor.i2 == 1, factor.i3, factor.i4);

        // Must follow CreateArithmetic, because that call sets both flags.
        mMultiplyAnswerButton.gameObject.SetActive(mMultiplyUsed);
        mDivisionAnswerButton.gameObject.SetActive(mDivisionUsed);

        mQuestionResult = CalExpression(expression);

        PrintExpression(expression, mQuestionResult);

        // Only operands go into mInput; the operators come from the player later.
        for (int i = 0; i < expression.Count(); i++)
        {
            if (!IsOperator(expression[i]))
            {
                mInput.Add(expression[i]);
            }
        }

        // Appended after evaluation, so '=' and the result show as tiles but are not part of the
        // evaluated expression.
        expression.Add("=");
        expression.Add(mQuestionResult.ToString());

        // Asks for two hidden operators: with three operands both are blank, and with two operands
        // the single operator is blank.
        CreateTiles(expression, 2);

        mAnswerPanel.gameObject.SetActive(true);
        // Points at the first blank tile; with no blanks it is mOpTiles.Count, and answers are
        // then ignored.
        mCurrentAnsweredIndex = GetNextHiddenOpTileIndex();
        mTouchEnabled = true;
    }

    /**
    * Print infix arithmetic expression
    */
    private void PrintExpression(List<string> expression, int result)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < expression.Count(); i++)
        {
            builder.Append(expression[i]);
        }
        Debug.Log("expression: " + builder + " = " + result);
    }

    /**
    * Create Arithmetic Expression
    * Example:
    *      3 + 4 - 5
    *      Expression = 3 + 4 - 5
    * Count:1   2   3
    */
    private List<string> CreateArithmetic(int count, bool usemultiply, int minnumber, int maxnumber)
    {
        List<string> expression = new List<string>();
        List<string> operators = new List<string>();
        operators.Add("+");
        operators.Add("-");

        mMultiplyUsed = false;
        mDivisionUsed = false;

        count = Mathf.Min(5, count);
        if (count == 2)
        {
            if (usemultiply)
            {
                mMultiplyUsed = true;
                mDivisionUsed = true;
                operators.Add("*");
                operators.Add("/");
            }

            int value1, value2;
            string op = operators[Random.Range(0, operators.Count())];
            // For division the left operand is quotient * value2, so the quotient is a whole number.
            // Example: quotient = 2, value2 = 4 gives "8 / 4". Random.Range with ints excludes the
            // upper bound, so quotient is 1 or 2.
            if (op == "/")
            {
                int quotient = Random.Range(1, 3);
                value2 = Random.Range(minnumber, maxnumber / quotient);
                value1 = quotient * value2;
            }
            else
            {
                value2 = Random.Range(minnumber, maxnumber + 1);
                value1 = Random.Range(minnumber, maxnumber + 1);
            }

            expression.Add(value1.ToString());
            expression.Add(op);
            expression.Add(value2.ToString());

            return expression;
        }

        for (int i = 0; i < count; i++)
        {
            if (i != 0)
                expression.Add(operators[Random.Range(0, operators.Count())]);

            expression.Add(Random.Range(minnumber, maxnumber + 1).ToString());
        }

        return expression;
    }

    private void CreateTiles(List<string> infixexpression, int hiddencount)
    {
        int cols = infixexpression.Count();
        int rows = 1;
        float topHeight = 0.6f;
        float bottomHeight = 0.4f;
        Rect screenRect = ((RectTransform)transform).rect;
        // Tiles fit 70% of the width and 80% of the top band, capped at 120; e.g. 7 tokens in a
        // 1000x600 rect give min(100, 288) = 100.
        float tileSize = Mathf.Min(screenRect.width * 0.7f / cols, screenRect.height * topHeight * 0.8f / rows);
        tileSize = Mathf.Min(120, tileSize);

        Vector2 start = new Vector2(0, 0);
        Vector2 tilesize = new Vector2(tileSize, tileSize);
        float spacing = 10f;

        // Tokens alternate operand and operator, followed by '=' and the result, so 2n+1 tokens
        // hold n-1 operators; 7 tokens give 2.
        var operaterCount = (infixexpression.Count() - 3) / 2;

        var tilearray = new List<bool>();
        for (int i = 0; i < operaterCount; i++)
            tilearray.Add(i < hiddencount ? true : false);

        // Shuffling spreads the hidden flags randomly over the operator slots.
        tilearray = tilearray.OrderBy(i => Random.value).ToList();
        // Centres the row horizontally and vertically within the top 60% band, which sits above
        // the bottom 40%.
        start.x = (screenRect.width - tilesize.x * cols - spacing * (cols - 1)) * 0.5f;
        start.y = screenRect.height * bottomHeight + (screenRect.height * topHeight - tilesize.y * rows - spacing * (rows - 1)) * 0.5f;
        for (int x = 0; x < infixexpression.Count(); x++)
        {
            Vector3 pos = new Vector3(start.x + x * (tilesize.x + spacing) + tilesize.x * 0.5f, start.y, 0);
            pos.x = pos.x * BrainGameManager.instance.scaleFactor;
            pos.y = pos.y * BrainGameManager.instance.scaleFactor;

            if (IsOperator(infixexpression[x]))
            {
                // Operators sit at odd token indexes 1, 3, ..., so x / 2 gives their order 0, 1,
                // ..., which matches tilearray.
                var mi = x / 2;
                var opTile = createOpTile(pos, new Vector3(tilesize.x, tilesize.y, 1), mExamplePanel.transform);
                // An empty op shows the blank background and marks the tile as one the player must
                // answer.
                opTile.op = tilearray[mi] == true ? string.Empty : infixexpression[x];
                mOpTiles.Add(opTile);
            }
            else
            {
                createTile(infixexpression[x], pos, new Vector3(tilesize.x, tilesize.y, 1), mExamplePanel.transform);
            }
        }
    }

    public ArithmeticTile createTile(string value, Vector3 pos, Vector3 scale, Transform parent)
    {
        var go = Instantiate(mQuestionTilePrefab, pos, Quaternion.identity, parent);
        RectTransform rect = (RectTransform)go.transform;
        rect.sizeDelta = new Vector2(scale.x, scale.y);

        ArithmeticTile tile = go.GetComponent<ArithmeticTile>();
        tile.text = value;

        return tile;
    }

    public ArithmeticOpTile createOpTile(Vector3 pos, Vector3 scale, Transform parent)
    {
        var go = Instantiate(mQuestionBlankTilePrefab, pos, Quaternion.identity, parent);
        RectTransform rect = (RectTransform)go.transform;
        rect.sizeDelta = new Vector2(scale.x, scale.y);

        return go.GetComponent<ArithmeticOpTile>();
    }

    /// <summary>
    /// Returns the first tile whose op is empty, or mOpTiles.Count as a "nothing left" value.
    /// </summary>
    private int GetNextHiddenOpTileIndex()
    {
        for (int i = 0; i < mOpTiles.Count(); i++)
        {
            if (mOpTiles[i].op == string.Empty)
            {
                return i;
            }
        }
        return mOpTiles.Count();
    }

    public void OnAnswerClicked(string op)
    {
        if (!mTouchEnabled)
            return;

        // Ignores clicks after the last blank is filled, while the next-step coroutine is still
        // pending.
        if (mCurrentAnsweredIndex >= mOpTiles.Count())
            return;
        
        ArithmeticOpTile tile = mOpTiles[mCurrentAnsweredIndex];
        // Passing an empty op leaves the tile blank, so the same tile is chosen again.
        tile.op = op;

        mCurrentAnsweredIndex = GetNextHiddenOpTileIndex();
        if (mCurrentAnsweredIndex >= mOpTiles.Count())
        {
            // Inserting at i*2+1 interleaves the operators: [3,4,5] with + then - becomes
            // [3,+,4,5], then [3,+,4,-,5].
            for (int i = 0; i < mOpTiles.Count(); i++)
            {
                mInput.Insert(i * 2 + 1, mOpTiles[i].op);
            }
            PrintExpression(mInput, 0);
            int result = CalExpression(mInput);

            // Only the value is compared, so any operator choice that gives the same result counts
            // as correct.
            if (result == mQuestionResult)
            {
                AudioManager.shared().PlayEffect(AudioManager.shared().mCorrectAudio);
                // The reward scales with the operator count, e.g. 60 for two tiles.
                AddScore(30 * mOpTiles.Count());

                StartCoroutine(GotoNextStepAsync(true));
            }
            else
            {
                AudioManager.shared().PlayEffect(AudioManager.shared().mMissAudio);
                AddScore(-10);

                StartCoroutine(WrongAnswerAsync());
            }
        }
        else
        {
            AudioManager.shared().PlayEffect(AudioManager.shared().mTouchAudio);
        }
    }

    /// <summary>
    /// Shows the wrong colour for 0.5 s and restores it, then starts the same clear-and-advance
    /// sequence with stepup false.
    /// </summary>
    IEnumerator WrongAnswerAsync()
    {
        Image image = GetComponent<Image>();
        var oldColor = image.color;
        image.color = GameConfig.gWrongBgColor;
        yield return new WaitForSeconds(0.5f);
        image.color = oldColor;

        StartCoroutine(GotoNextStepAsync(false));
    }

    /// <summary>
    /// Waits 0.5 s, clears the tiles, waits another 0.3 s, then asks the base class for the next
    /// step.
    /// </summary>
    IEnumerator GotoNextStepAsync(bool stepup)
    {
        yield return new WaitForSeconds(0.5f);
        OnClearLevel();

        yield return new WaitForSeconds(0.3f);
        NextStep(stepup);
    }

    /// <summary>
    /// Shows the given colour for 0.2 s, then puts the previous colour back.
    /// </summary>
    IEnumerator ChangeBackgroundColorAsync(Color color)
    {
        Image image = GetComponent<Image>();
        var oldColor = image.color;
        image.color = color;
        yield return new WaitForSeconds(0.2f);
        image.color = oldColor;
    }

    /**
    * convert infix expression into postfix expression and calculate it
    */
    public int CalExpression(List<string> infixexpression)
    {
        List<string> expression = ConvertInfixToPostfix(infixexpression);
        PrintExpression(expression, 0);

        return CalPostfixExpression(expression);
    }

    /**
    * convert infix expression into postfix expression
    */
    public List<string> ConvertInfixToPostfix(List<string> infixexpression)
    {
        List<string> expression = new List<string>();
        List<string> stack = new List<string>();

        foreach (var m in infixexpression)
        {
            if (IsOperator(m))
            {
                // If the stacked operator binds at least as tightly as m, it moves to the output
                // before m is pushed; for 3 + 4 * 5 the + stays, giving 3 4 5 * +.
                if (stack.Count > 0 && IsPrecedence(stack[stack.Count - 1], m))
                {
                    expression.Add(stack[stack.Count - 1]);
                    stack.RemoveAt(stack.Count - 1);
                }

                stack.Add(m);
            }
            else
            {
                expression.Add(m);
            }
        }

        // pop all the operator from the stack
        for (int i = stack.Count - 1; i >= 0; i--)
        {
            expression.Add(stack[i]);
        }

        return expression;
    }

    /*
    * Calculate postfix expression
    */
    public int CalPostfixExpression(List<string> expression)
    {
        // Reduces a copy, so the caller's list is left unchanged.
        List<string> exp = new List<string>(expression);
        for (int i = 0; i < exp.Count(); i++)
        {
            if (IsOperator(exp[i]))
            {
                // An operator in the first two slots has no two operands before it, so -1 is
                // returned as an error value.
                if (i < 2)
                {
                    Debug.LogError("> expression error");
                    return -1;
                }

                int value1 = int.Parse(exp[i - 2]);
                int value2 = int.Parse(exp[i - 1]);
                string op = exp[i];
                int result = CalOperator(value1, value2, op);

                exp.RemoveAt(i);
                exp.RemoveAt(i - 1);
                exp.RemoveAt(i - 2);
                // The result replaces the operand pair and operator, e.g. 3 4 + 5 - becomes 7 5 -.
                exp.Insert(i - 2, result.ToString());

                // Steps back so that, after the loop increment, scanning resumes right after the
                // inserted result; 7 5 - then reduces to 2.
                i -= 2;
            }
        }

        // An empty list evaluates to 0.
        if (exp.Count == 0)
            return 0;
        
        return int.Parse(exp[0]);
    }

    public static int CalOperator(int value1, int value2, string op)
    {
        switch (op)
        {
            case "+":
                return value1 + value2;
            case "-":
                return value1 - value2;
            case "*":
                return value1 * value2;
            // Integer division truncates toward zero, and a zero divisor gives 0 instead of
            // throwing.
            case "/":
                if (value2 != 0)
                    return value1 / value2;
                else
                    return 0;
            // Any string that is not one of the four operators gives 0.
            default:
                return 0;
        }
    }

    /// <summary>
    /// False only when op1 is + or - and op2 is * or /; equal levels return true, so operators of
    /// the same level apply left to right.
    /// </summary>
    public bool IsPrecedence(string op1, string op2)
    {
        if ((op1 == "+" || op1 == "-") && (op2 == "*" || op2 == "/"))
            return false;

        return true;
    }

    public bool IsOperator(string ch)
    {
        return (ch == "+" || ch == "-" || ch == "/" || ch == "*") ? true : false;
    }
}
