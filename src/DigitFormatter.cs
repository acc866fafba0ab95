/*
 * Writes a long as decimal text, with a minus sign for negatives, zero padding up to a minimum
 * width, and all nines when the width cap is exceeded. Both Format overloads settle the bounds and
 * then call a lazily created single instance, whose one StringBuilder is cleared and reused on
 * every call.
 */
using System.Text;

public class DigitFormatter
{
	#region STATIC

	private static DigitFormatter instance;
	private static DigitFormatter Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new DigitFormatter();
				instance.Initialize();
			}
			return instance;
		}
	}
	
	#endregion
	
	#region PUBLIC

	public static string Format(long value, int minDigits)
	{
		int digitCount = MathHelpers.DigitCount64(value);
		// maxDigits becomes the larger of the digit count and minDigits, so the all-nines branch
		// is never taken here.
		return Instance.BuildString(value, digitCount, minDigits, (digitCount < minDigits) ? minDigits : digitCount);
	}
	
	public static string Format(long value, int minDigits, int maxDigits)
	{
		int digitCount = MathHelpers.DigitCount64(value);
		if (maxDigits < minDigits)
		{
			GameLog.LogError("Parameter Error: maxDigits < minDigits!");
			maxDigits =  minDigits;
		}
		if (maxDigits < 1) 
		{
			GameLog.LogError("Parameter Error: maxDigits must be >1.");
			maxDigits = 1;
		}
		return Instance.BuildString(value, digitCount, minDigits, maxDigits);
	}

	#endregion
	
	// ---------------------------------------------------
	//  instance
	// ---------------------------------------------------

	private StringBuilder builder;

	// ---------------------------------------------------
	//  private
	// ---------------------------------------------------

	void Initialize()
	{
		this.builder = new StringBuilder(64);
	}
	
	string BuildString(long value, int digitCount, int minDigits, int maxDigits)
	{
		this.builder.Length = 0;
		if (value < 0)
		{
			builder.Append('-');
			value = -value;
		}
		// Clamping to at least one keeps the ones place visible, so zero prints as 0 rather than
		// an empty string.
		minDigits = (minDigits < 1) ? 1 : minDigits;
		if (maxDigits >= digitCount)
		{
			// Here maxDigits is never below digitCount, so the loop walks maxDigits places from
			// the highest. Places above minDigits stay blank until a non-zero digit appears.
			// Example: 42 with minDigits 4 and maxDigits 6 gives digits 0,0,0,0,4,2 and the text
			// 0042.
			digitCount = (maxDigits < digitCount) ? (digitCount) : (maxDigits);
			int exponent = 0;
			bool hasDigits = false;
			for (; digitCount > 0; digitCount--)
			{
				long divisor = 1;
				exponent = 1;
				// Builds divisor = 10^(digitCount-1), the place value of the current position.
				for (; exponent < digitCount; exponent++)
				{
					divisor *= 10;
				}
				
				int digit = (int)(value / divisor);
					value -= divisor * digit;
				AppendDigit(digit, (minDigits >= digitCount) || hasDigits);
				if (digit != 0)
				{
					hasDigits = true;
				}
			}
		}
		else
		{
			// When the value has more digits than maxDigits, this writes maxDigits nines after any
			// minus sign.
			for (; maxDigits > 0; maxDigits--)
			{
				this.builder.Append('9');
			}
		}

		return this.builder.ToString();
	}
	
	void AppendDigit(int digit, bool showZero)
	{
		switch (digit)
		{
			case (0):
				if (showZero) {
					this.builder.Append('0');
				}
				break;
			case (1):
				builder.Append('1');
				break;
			case (2):
				builder.Append('2');
				break;
			case (3):
				builder.Append('3');
				break;
			case (4):
				builder.Append('4');
				break;
			case (5):
				builder.Append('5');
				break;
			case (6):
				builder.Append('6');
				break;
			case (7):
				builder.Append('7');
				break;
			case (8):
				builder.Append('8');
				break;
			case (9):
				builder.Append('9');
				break;
			default:
				GameLog.LogError("Error converting int to digit (Out of Range: 0-9)", LogCategory.General);
				break;
		}
	}
}
