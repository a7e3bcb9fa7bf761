/// <summary>
/// Holds a set of numeric, text and flag fields that thirty parameterless Step methods read and
/// overwrite in place. No method returns a value, so the only results are the public fields and
/// properties left behind. SharedPrimary and SharedSecondary both read and write the private
/// sharedValue. Message wraps messageText and Title wraps titleText. What each step computes
/// depends on the field values left by the steps that ran before it. Several steps divide by
/// integer fields or pass text fields to string.Format as the format string. Those fields must hold
/// nonzero values and valid format strings before such steps run.
/// </summary>
internal class ValueShuffler
{
    public int baseCount;
    private string textA;
    private string titleText;
    public double totalValue;
    public double ratioValue;
    public int stepCount;
    private int counterB;
    private bool flagA;
    public float scaleValue;
    /// <summary>
    /// The one backing store behind both SharedPrimary and SharedSecondary, so a write through
    /// either property changes what all three names read.
    /// </summary>
    private double sharedValue;
    private int counterC;
    public string label;
    private float floatA;
    private string textC;
    public string caption;
    private float floatB;
    public float speed;
    private bool flagB;
    private string textD;
    private string messageText;
    private double doubleA;
    private string formatText;
    private bool flagC;
    private int counterD;
    private double doubleB;
    private float floatC;
    private bool flagD;
    private int offset;
    private string prefix;
    private bool flagE;
    public int Accumulated { get; set; }
    public int IndexA { get; set; }
    public int LoopLimitA { get; set; }
    public int ValueA { get; set; }
    public int ValueB { get; set; }
    public int ValueC { get; set; }
    public int ValueD { get; set; }
    public int ValueE { get; set; }
    public int ValueF { get; set; }
    public int Multiplier { get; set; }
    public int ValueG { get; set; }
    public int ValueH { get; set; }
    public int ValueI { get; set; }
    public int ValueJ { get; set; }
    public int ValueK { get; set; }
    public int ValueL { get; set; }
    public int ValueM { get; set; }
    public int ValueN { get; set; }
    /// <summary>
    /// Reads and writes sharedValue, the same field as SharedSecondary, so a statement such as
    /// SharedPrimary *= SharedPrimary squares the shared value.
    /// </summary>
    public double SharedPrimary
    {
        get => sharedValue;
        set => sharedValue = value;
    }
    public int ValueO { get; set; }
    public int ValueP { get; set; }
    public int ValueQ { get; set; }
    public int ValueR { get; set; }
    /// <summary>
    /// Message and messageText are one field, so code that writes one is seen through the other.
    /// </summary>
    public string Message
    {
        get => messageText;
        set => messageText = value;
    }
    public int ValueS { get; set; }
    public double SharedSecondary
    {
        get => sharedValue;
        set => sharedValue = value;
    }
    public int ValueT { get; set; }
    public int ValueU { get; set; }
    /// <summary>
    /// Title and titleText are one field; Step16's Title += titleText therefore appends the title
    /// to itself.
    /// </summary>
    public string Title
    {
        get => titleText;
        set => titleText = value;
    }
    public int Divisor { get; set; }
    public void Step01()
    {
        sharedValue = 7512d;
        sharedValue = 824d;
        SharedSecondary = 8586d;
        // SharedPrimary reads the value just written through SharedSecondary, so ratioValue
        // becomes 8586 here.
        ratioValue = SharedPrimary;
        SharedPrimary = SharedPrimary;
        if (flagD)
        {
            flagC = !flagA;
        }
        // formatText is the composite format and caption its only argument, so formatText may use
        // only placeholder {0}. A higher index throws FormatException, and a null format throws
        // ArgumentNullException.
        titleText = string.Format(formatText, caption);
        floatA = speed + scaleValue;
        floatC = 56f;
        floatC = 1489f;
        floatC = 2229f;
        doubleB = ratioValue - doubleB;
        ValueS = ValueJ * Multiplier;
        ValueK = ValueQ + ValueD;
        messageText = prefix + textC;
    }
    public void Step02()
    {
        ValueA = ValueK;
        ValueP = ValueK;
        IndexA = baseCount;
        ValueF = baseCount;
        scaleValue = speed;
        speed = speed;
        // Both properties are sharedValue, so this divides sharedValue by ratioValue in place.
        // Being double, a zero ratioValue gives infinity or NaN rather than an exception.
        SharedPrimary = SharedSecondary / ratioValue;
        if (flagD || flagC)
        {
            flagC = !flagC;
        }
        speed = 7320f;
        speed = 1066f;
        speed = 3542f;
        counterC = ValueU + ValueA;
        floatA = floatB / speed;
        Message = prefix;
        Title = prefix;
        // Toggles flagA whenever either flag is set. A true flagA becomes false, and a false flagA
        // becomes true only if flagB is true.
        if (flagB || flagA)
        {
            flagA = !flagA;
        }
    }
    public void Step03()
    {
        ValueP = offset + ValueP;
        ValueC = offset + LoopLimitA;
        flagA = flagE || flagC;
        flagA = flagD && flagA;
        Title = prefix + titleText;
        flagC = flagE || flagD;
        // Whatever flagB held before, it is false after this check.
        if (flagB || flagB)
        {
            flagB = !flagB;
        }
        if (flagD || flagE)
        {
            flagE = !flagE;
        }
        ValueM = counterD;
        counterB = counterD;
        // When flagD is true this forces flagE to false, overriding the toggle just above.
        if (flagD)
        {
            flagE = !flagD;
        }
    }
    public void Step04()
    {
        titleText = string.Format(Message, caption);
        caption = caption;
        caption = caption;
        floatB = speed - floatC;
        speed = 4784f;
        speed = 3010f;
        floatC = 413f;
        // Runs ValueI times, with none when ValueI is zero or negative. Starting from stepCount 0
        // with ValueI 3, stepCount ends at 3 and ValueQ grows by 1+2+3 = 6.
        for (int a = 0; a < ValueI; a++)
        {
            stepCount++;
            ValueQ += stepCount;
        }
        // messageText serves as the format here, with formatText as its argument.
        titleText = string.Format(messageText, formatText);
        speed = 5218f;
        speed = 7274f;
        floatA = 4369f;
        floatC = floatB;
        floatC = floatB;
        if (flagD)
        {
            flagB = !flagB;
        }
        ratioValue = SharedSecondary * doubleB;
    }
    public void Step05()
    {
        caption = string.Format(formatText, textD);
        flagE = flagB || flagA;
        speed = 3840f;
        floatC = 4565f;
        speed = 420f;
        if (flagB && flagB)
        {
            flagC = !flagC;
        }
        flagD = flagA || flagB;
        ValueG = 9592;
        ValueP = 94132;
        IndexA = 61664;
        // Float division, so a zero floatB yields infinity or NaN instead of throwing.
        scaleValue = floatA / floatB;
        floatB = floatA;
        floatC = floatA;
        if (flagC)
        {
            flagD = !flagD;
        }
        totalValue -= sharedValue;
    }
    public void Step06()
    {
        counterD = ValueS + LoopLimitA;
        floatA = speed * floatA;
        scaleValue = 4788f;
        floatC = 3013f;
        floatB = 6387f;
        ValueO = baseCount;
        ValueI = baseCount;
        label = caption;
        Message = caption;
        ValueG = ValueK;
        ValueA = ValueK;
        // Subtracting a value from itself gives 0, or NaN when ratioValue is infinite or NaN.
        sharedValue = ratioValue - ratioValue;
        // ValueA and ValueG were both just set to ValueK, so ValueU becomes 0.
        ValueU = ValueA - ValueG;
        ValueI = ValueD - ValueE;
        flagD = flagC || flagC;
    }
    public void Step07()
    {
        // Squares sharedValue: 3 becomes 9, and the next line then sets totalValue to 9 + 9 = 18.
        SharedPrimary *= SharedPrimary;
        totalValue = SharedPrimary + SharedSecondary;
        doubleA = doubleB;
        totalValue = doubleB;
        Title = messageText;
        titleText = messageText;
        ValueA = ValueM / IndexA;
        ratioValue = SharedSecondary;
        totalValue = SharedSecondary;
        messageText = textC + Title;
        scaleValue = floatA + speed;
        // ratioValue and SharedPrimary both hold sharedValue at this point, so the quotient is 1,
        // or NaN when it is zero.
        ratioValue /= SharedPrimary;
        SharedPrimary = sharedValue;
        sharedValue = sharedValue;
    }
    public void Step08()
    {
        floatA = 5448f;
        floatB = 8129f;
        floatC = 3743f;
        flagB = flagB && flagE;
        textA = label + label;
        speed = floatA * floatA;
        doubleA = sharedValue + sharedValue;
        ValueU = 56916;
        ValueT = 71576;
        ValueI = 25858;
        // flagE is false after this, whatever it held before.
        if (flagE || flagE)
        {
            flagE = !flagE;
        }
        // Divisor must be nonzero. Integer division truncates toward zero, so 7 / 2 gives 3 and -7
        // / 2 gives -3.
        ValueD = counterD / Divisor;
        doubleA = SharedPrimary;
        sharedValue = SharedPrimary;
        // Writes ratioValue times sharedValue back into sharedValue through SharedSecondary.
        SharedSecondary = ratioValue * SharedPrimary;
    }
    public void Step09()
    {
        flagC = flagE || flagA;
        floatB = floatC;
        scaleValue = floatC;
        scaleValue = floatA * speed;
        // Clearing scaleValue and then adding floatB leaves scaleValue equal to floatB, which
        // holds the floatC value copied at the start.
        scaleValue -= scaleValue;
        floatC = floatB / floatA;
        ValueF = ValueB - IndexA;
        scaleValue += floatB;
        stepCount = ValueN + ValueK;
        caption = string.Format(label, label);
        speed = floatB;
        speed = floatB;
    }
    public void Step10()
    {
        speed *= floatA;
        // Both operands are sharedValue, so doubleA receives its square.
        doubleA = SharedPrimary * SharedSecondary;
        if (flagC)
        {
            flagA = !flagB;
        }
        scaleValue = floatC - speed;
        if (flagD || flagA)
        {
            flagA = !flagA;
        }
        textA = label + textD;
        counterB = offset + ValueA;
        sharedValue = doubleA;
        doubleB = doubleA;
        flagB = flagB && flagE;
        titleText = titleText;
        Message = titleText;
    }
    public void Step11()
    {
        floatA = 35f;
        floatB = 6912f;
        floatB = 1889f;
        if (flagC)
        {
            flagC = !flagC;
        }
        sharedValue = doubleA;
        doubleA = doubleA;
        floatB = 2361f;
        floatA = 6964f;
        speed = 7172f;
        doubleB = 44d;
        sharedValue = 6156d;
        SharedPrimary = 1348d;
        // Uses ValueD as read at each test. With ValueJ 0 and ValueD 3, ValueJ ends at 3 and
        // ValueU grows by 6.
        for (int a = 0; a < ValueD; a++)
        {
            ValueJ += 1;
            ValueU += ValueJ;
        }
        textC = label + caption;
        sharedValue = ratioValue;
        SharedSecondary = ratioValue;
        // ValueD continues from its value on entering this loop. With ValueD 2 and ValueO 2,
        // baseCount grows by 3 + 4 = 7.
        for (int b = 0; b < ValueO; b++)
        {
            ValueD += 1;
            baseCount += ValueD;
        }
        flagD = flagC && flagE;
    }
    public void Step12()
    {
        textD = textC + textD;
        if (flagE && flagE)
        {
            flagC = !flagC;
        }
        sharedValue = doubleA + SharedSecondary;
        SharedPrimary = SharedSecondary * ratioValue;
        if (flagC || flagD)
        {
            flagD = !flagD;
        }
        doubleA = doubleB / SharedSecondary;
        totalValue = doubleA - sharedValue;
        ValueR = ValueK + counterC;
        floatC = speed;
        floatC = speed;
        flagE = flagD || flagB;
    }
    public void Step13()
    {
        // Stores sharedValue times totalValue back into sharedValue.
        SharedSecondary = SharedPrimary * totalValue;
        // stepCount must be nonzero. The integer quotient is truncated toward zero.
        ValueL = ValueQ / stepCount;
        if (flagA && flagB)
        {
            flagB = !flagB;
        }
        doubleB = 5990d;
        sharedValue = 4913d;
        SharedPrimary = 1274d;
        speed = speed;
        speed = speed;
        floatC = floatB;
        floatC = floatB;
        ValueN = ValueS * ValueP;
        Title = string.Format(textC, textA);
        Message = titleText + textC;
        Title = messageText + prefix;
    }
    public void Step14()
    {
        if (flagB && flagC)
        {
            flagE = !flagE;
        }
        doubleB = sharedValue * doubleB;
        // ValueF must be nonzero.
        ValueI = counterC / ValueF;
        speed = 9605f;
        scaleValue = 4314f;
        floatC = 4174f;
        // Running total: each call adds the current ValueJ, so Accumulated keeps growing across
        // calls.
        Accumulated += ValueJ;
        prefix = textA;
        Title = textA;
        doubleA = 1188d;
        SharedSecondary = 9141d;
        doubleB = 4795d;
        sharedValue = totalValue + SharedPrimary;
        flagE = flagA && flagA;
        Title = textC;
        caption = textC;
    }
    public void Step15()
    {
        // SharedSecondary is sharedValue, so this is ratioValue / sharedValue.
        doubleA = ratioValue / SharedSecondary;
        totalValue = ratioValue * sharedValue;
        floatC += floatA;
        // With IndexA 0 and LoopLimitA 3, IndexA ends at 3 and counterC grows by 1+2+3 = 6.
        for (int a = 0; a < LoopLimitA; a++)
        {
            IndexA += 1;
            counterC += IndexA;
        }
        SharedSecondary = ratioValue;
        SharedSecondary = ratioValue;
        // Prepends textD; caption then receives the combined text.
        messageText = textD + messageText;
        caption = messageText;
        messageText = messageText;
        if (flagE || flagD)
        {
            flagD = !flagD;
        }
        titleText = caption;
        textA = caption;
        totalValue = sharedValue;
        doubleB = sharedValue;
    }
    public void Step16()
    {
        if (flagB)
        {
            flagC = !flagE;
        }
        floatA = scaleValue / floatB;
        Message = formatText;
        textA = formatText;
        if (flagC || flagE)
        {
            flagE = !flagE;
        }
        Title += titleText;
        // With counterB 0 and ValueS 2, counterB ends at 2 and ValueA grows by 3.
        for (int a = 0; a < ValueS; a++)
        {
            counterB++;
            ValueA += counterB;
        }
        if (flagD && flagC)
        {
            flagB = !flagB;
        }
        // flagA is false after this check.
        if (flagA && flagA)
        {
            flagA = !flagA;
        }
        floatB = speed;
        speed = speed;
        Title = string.Format(prefix, formatText);
    }
    public void Step17()
    {
        ValueH = ValueP;
        ValueP = ValueP;
        flagD = flagD || flagD;
        flagA = flagD && flagC;
        floatB = floatB;
        floatB = floatB;
        ValueD = ValueU * ValueI;
        doubleA = 7142d;
        SharedSecondary = 4158d;
        SharedSecondary = 7378d;
        floatA = speed + floatB;
        // ValueH was set to ValueP at the top of this method, so this is ValueA * ValueP.
        ValueK = ValueA * ValueH;
        floatA = floatC / floatB;
        sharedValue = SharedSecondary;
        sharedValue = SharedSecondary;
    }
    public void Step18()
    {
        // totalValue of zero gives infinity or NaN, stored into sharedValue.
        SharedSecondary = doubleB / totalValue;
        if (flagD)
        {
            flagB = !flagB;
        }
        label = string.Format(titleText, prefix);
        speed = 9273f;
        scaleValue = 2476f;
        floatA = 3679f;
        speed = floatA * floatC;
        ValueH = ValueR + ValueJ;
        floatA = 702f;
        scaleValue = 967f;
        floatC = 5470f;
        if (flagC || flagE)
        {
            flagE = !flagE;
        }
        scaleValue = floatC;
        floatC = floatC;
        if (flagE && flagD)
        {
            flagA = !flagA;
        }
    }
    public void Step19()
    {
        totalValue = sharedValue;
        sharedValue = sharedValue;
        ValueJ = counterB * ValueB;
        // Yields 1 for any nonzero ValueT and throws DivideByZeroException when ValueT is zero.
        ValueT /= ValueT;
        if (flagC && flagA)
        {
            flagE = !flagE;
        }
        scaleValue += floatA;
        if (flagC || flagD)
        {
            flagD = !flagD;
        }
        // Both operands are sharedValue, so this doubles it.
        sharedValue = SharedSecondary + SharedSecondary;
        ValueR = ValueT - offset;
        Message = formatText + formatText;
        // prefix is the format string and label its argument.
        messageText = string.Format(prefix, label);
    }
    public void Step20()
    {
        scaleValue = floatA;
        floatB = floatA;
        floatB -= floatB;
        scaleValue = floatC + floatC;
        Title = titleText + messageText;
        sharedValue = totalValue - SharedSecondary;
        ValueT = ValueS / ValueG;
        textA = Message + Title;
        doubleA = ratioValue + doubleB;
        ValueQ = 27234;
        counterD = 10810;
        ValueS = 43183;
        floatC = floatA / floatC;
    }
    public void Step21()
    {
        ValueD = LoopLimitA * ValueR;
        floatA = floatC * floatB;
        ValueB = ValueD + ValueF;
        // Message is used as its own format string before being replaced.
        Message = string.Format(Message, label);
        totalValue = 2825d;
        SharedPrimary = 9048d;
        SharedPrimary = 9654d;
        sharedValue = doubleA * SharedPrimary;
        if (flagA || flagE)
        {
            flagE = !flagE;
        }
        floatC = speed - floatC;
        // SharedSecondary reads sharedValue, so totalValue is twice it. With doubleA 1,
        // sharedValue becomes 9654 and totalValue 19308.
        totalValue = sharedValue + SharedSecondary;
        Message = string.Format(label, messageText);
    }
    public void Step22()
    {
        ValueI = ValueC;
        ValueU = ValueC;
        scaleValue = floatC - floatC;
        flagB = flagE && flagA;
        // ValueE must be nonzero; it is replaced by the truncated quotient.
        ValueE = Accumulated / ValueE;
        totalValue = doubleB - totalValue;
        prefix = formatText + prefix;
        scaleValue /= scaleValue;
        if (flagE)
        {
            flagC = !flagA;
        }
        // ValueU was just set to ValueC, which must be nonzero.
        ValueG = ValueT / ValueU;
        scaleValue = floatB * speed;
    }
    public void Step23()
    {
        // With ValueR 0 and ValueK 2, ValueR ends at 2 and ValueO grows by 3.
        for (int a = 0; a < ValueK; a++)
        {
            ValueR += 1;
            ValueO += ValueR;
        }
        if (flagD || flagE)
        {
            flagE = !flagE;
        }
        floatA = floatC - floatB;
        if (flagA || flagD)
        {
            flagD = !flagD;
        }
        formatText = string.Format(messageText, textD);
        totalValue = SharedSecondary;
        doubleA = SharedSecondary;
        floatA = floatB - speed;
        // When flagC is true, the second check below decides flagA as !flagB.
        if (flagC)
        {
            flagA = !flagE;
        }
        if (flagC)
        {
            flagA = !flagB;
        }
        floatB = scaleValue * floatC;
    }
    public void Step24()
    {
        textD = string.Format(caption, textD);
        floatB = 2381f;
        scaleValue = 2008f;
        floatB = 8496f;
        flagA = flagE && flagE;
        ValueS = 2436;
        LoopLimitA = 84165;
        ValueG = 65745;
        sharedValue = doubleB / ratioValue;
        ratioValue = ratioValue;
        SharedPrimary = ratioValue;
        doubleA = 7514d;
        ratioValue = 1278d;
        doubleB = 7504d;
        ValueP = Divisor - ValueI;
        SharedPrimary = sharedValue - doubleB;
        Title = prefix + textD;
    }
    public void Step25()
    {
        // Adds sharedValue to itself, so 5 becomes 10.
        SharedSecondary += sharedValue;
        if (flagD)
        {
            flagD = !flagB;
        }
        // If flagD was set and flagB clear, flagD stays true above and is then toggled to false
        // here.
        if (flagE || flagD)
        {
            flagD = !flagD;
        }
        scaleValue = speed;
        speed = speed;
        doubleB = ratioValue + sharedValue;
        formatText = string.Format(textC, Message);
        sharedValue = SharedSecondary;
        doubleB = SharedSecondary;
        ValueS = ValueJ * ValueM;
        doubleB = 9842d;
        SharedSecondary = 3006d;
        doubleB = 3531d;
        Title = label;
        textD = label;
    }
    public void Step26()
    {
        messageText = titleText;
        messageText = titleText;
        floatB = floatA * floatB;
        formatText = label + messageText;
        ValueC = ValueE;
        ValueF = ValueE;
        doubleA = ratioValue * SharedSecondary;
        if (flagB)
        {
            flagC = !flagD;
        }
        // Divides doubleA by totalValue into sharedValue; zero totalValue gives infinity or NaN.
        SharedSecondary = doubleA / totalValue;
        Title = string.Format(prefix, Message);
        floatB = floatC - floatC;
        if (flagB || flagE)
        {
            flagE = !flagE;
        }
    }
    public void Step27()
    {
        if (flagB || flagE)
        {
            flagE = !flagE;
        }
        ValueQ = 72300;
        counterC = 21012;
        ValueJ = 2741;
        if (flagD && flagE)
        {
            flagC = !flagC;
        }
        caption = textD;
        label = textD;
        speed = 7454f;
        floatC = 1787f;
        floatA = 2863f;
        flagB = flagB || flagA;
        // With ValueT 0 and ValueF 2, ValueT ends at 2 and ValueB grows by 3.
        for (int a = 0; a < ValueF; a++)
        {
            ValueT += 1;
            ValueB += ValueT;
        }
        titleText = string.Format(textA, textA);
        SharedSecondary = 6396d;
        SharedSecondary = 9331d;
        SharedPrimary = 1566d;
        textD = string.Format(titleText, prefix);
    }
    public void Step28()
    {
        sharedValue = totalValue * doubleA;
        textD = string.Format(formatText, textC);
        prefix = string.Format(messageText, textC);
        floatC = 1149f;
        scaleValue = 8018f;
        floatB = 6345f;
        // counterC must be nonzero; the quotient is truncated.
        ValueF /= counterC;
        sharedValue = doubleA / SharedSecondary;
        flagA = flagE || flagD;
        Title = caption;
        textC = caption;
        caption = string.Format(Message, Title);
        // flagE is false after this check.
        if (flagE || flagE)
        {
            flagE = !flagE;
        }
    }
    public void Step29()
    {
        Title = textD + titleText;
        floatA = floatB;
        speed = floatB;
        if (flagB)
        {
            flagD = !flagD;
        }
        ValueS = ValueN + ValueH;
        // ValueU must be nonzero.
        ValueN = ValueD / ValueU;
        caption = Message + textC;
        // Gives 1 unless scaleValue is zero, infinite or NaN, which give NaN.
        floatA = scaleValue / scaleValue;
        floatB = floatC + floatA;
        SharedSecondary = totalValue + SharedSecondary;
        caption = textC;
        Message = textC;
    }
    public void Step30()
    {
        ValueS = offset;
        stepCount = offset;
        Message = string.Format(textC, Title);
        ratioValue = 1455d;
        ratioValue = 2809d;
        SharedPrimary = 6812d;
        // Stores 0 into sharedValue, or NaN when totalValue is infinite or NaN.
        SharedSecondary = totalValue - totalValue;
        // Title is both the format string and its argument.
        caption = string.Format(Title, Title);
        if (flagC)
        {
            flagA = !flagE;
        }
        formatText = textD + titleText;
        floatB = 1438f;
        floatB = 1411f;
        floatA = 6897f;
        counterD = ValueN;
        ValueK = ValueN;
        ValueO = ValueI;
        ValueG = ValueI;
    }
}
