/*
 * Turns whole numbers and two-decimal floats into a sequence of spoken voice clips and plays them
 * one after another through the AudioSource on the same GameObject. The readNumber, readFloat,
 * readWithPitch and addPause calls only append entries to readQueue, which mixes clips, pause
 * lengths and pitch markers; startReading then runs the Read coroutine, which drains that queue in
 * order. Pitch values wait in a second queue, pitchQueue, and are taken only when Read meets a
 * true marker, so the two queues must be filled in matching order. Pausing, skipping, stopping and
 * a timed volume fade act on the running coroutine, and getTime estimates how many seconds are
 * left. ImportAudioFile can refill the plain clip arrays from an XML list under Resources.
 */
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

// Read numbers aloud from voice clips.
public class NumberReader : MonoBehaviour {
	/// <summary>
	/// Indexed by the digit itself, so index 0 is spoken for zero and readThreeDigitsNew looks up
	/// singleDigits[7] for a 7.
	/// </summary>
	public AudioClip[] singleDigits; // 10 digits.
	public AudioClip[] singleDigits_X; // 10 digits, ending with 'x'.
	/// <summary>
	/// Index 0 is ten and index n - 1 is n×10, so a tens digit of 4 reads tennerDigits[3].
	/// </summary>
	public AudioClip[] tennerDigits;
	public AudioClip[] tennerDigits_X; // Tenner digits, ending with 'x'.
	/// <summary>
	/// Index 0 is eleven: a value v from 11 to 19 reads index v - 11.
	/// </summary>
	public AudioClip[] s_TennerDigits; // 11 to 19.
	public AudioClip[] s_TennerDigits_X; // 11 to 19, ending with 'x'.
	/// <summary>
	/// Index 0 is the hundred word and index k from 1 to 5 is the word for 10^(3k), matching the
	/// Numbers_100 to Numbers_1000000000000000 elements read by ImportAudioFile.
	/// </summary>
	public AudioClip[] non_Digits; // hundred, thousand, etc.
	public AudioClip[] non_Digits_X; // hundred, etc, ending with 'x'.
	public AudioClip minus;
	public AudioClip tooLong;
	public AudioClip point;

	private AudioSource voice;
	/// <summary>
	/// Scratch array shared by readNumber and both three-digit helpers; each call reassigns it, so
	/// readNumber keeps the helpers' results in locals before building its own final array.
	/// </summary>
	private AudioClip[] numToRead;
	/// <summary>
	/// FIFO of mixed entries: an AudioClip is played, a float is a pause in seconds, and a bool is
	/// a pitch marker. Read looks at each entry's runtime type to decide what to do with it.
	/// </summary>
	private Queue readQueue = new Queue();
	/// <summary>
	/// Holds one float for each true marker in readQueue, taken in the same order.
	/// </summary>
	private Queue pitchQueue = new Queue();
	/// <summary>
	/// Read checks this only between entries; pauseReading also pauses the clip that is already
	/// sounding.
	/// </summary>
	private bool isPaused;
	/// <summary>
	/// Set by Read while it drains the queue and cleared when the queue empties or stopReading
	/// runs; startReading refuses to start a second run while it is true.
	/// </summary>
	public bool isPlaying;
	/// <summary>
	/// Name of a text asset under the Resources Data folder; ImportAudioFile does nothing when it
	/// is empty.
	/// </summary>
	public string XML;
	/// <summary>
	/// Sub-folder under Audio/Numbers from which ImportAudioFile loads clips.
	/// </summary>
	public string GameName;
	/// <summary>
	/// When false, readNumber skips building clips and queues its single empty slot, which Read
	/// logs as a null clip and passes over.
	/// </summary>
	public bool playNewVoiceNumber;
	public float testNumber;
	/// <summary>
	/// Length and start time of the pause Read is waiting on, kept so getTime can add the part
	/// still to come.
	/// </summary>
	private float waitTime;
	private float waitStartTime;

	/// <summary>
	/// Set by fadeAndStopReading; while true, Update lowers the volume each frame.
	/// </summary>
	private bool isFading;
	private float fadeRatio;
	private float fadeTimer;
	/// <summary>
	/// Fade length in seconds.
	/// </summary>
	private float fadeTime = 0.50F;
	/// <summary>
	/// Volume the fade starts from.
	/// </summary>
	private float currentVolume;

	/// <summary>
	/// Classifies the entry at the head of readQueue.
	/// </summary>
	enum QueueType {
		Bool,
		Float,
		AudioClip,
		Other
	};

	/// <summary>
	/// Still holds the last classified entry type after Read leaves its loop; getTime reads it to
	/// see whether a pause is in progress.
	/// </summary>
	private QueueType queueType;

	static Dictionary<string, int> da;

	/// <summary>
	/// Needs an AudioSource on the same GameObject; every playback method uses voice.
	/// </summary>
	void Awake(){
		voice = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Queues true, then the clip, then false, and puts pitch in pitchQueue. Read sets the pitch,
	/// plays the clip at that pitch and then goes back to 1.0.
	/// </summary>
	public void readWithPitch(AudioClip newClip, float pitch){
		readQueue.Enqueue (true);
		pitchQueue.Enqueue (pitch);
		addToQueue (newClip);
		readQueue.Enqueue (false);
	}

	/// <summary>
	/// The pitch goes into pitchQueue after the clips are queued; this works because Read takes a
	/// pitch only on reaching the true marker, which sits ahead of the number's clips.
	/// </summary>
	public void readNumberWithPitch(long num, float pitch) {
		readQueue.Enqueue (true);
		readNumber (num);
		pitchQueue.Enqueue (pitch);
		readQueue.Enqueue (false);
	}

	/// <summary>
	/// Queues the clips that speak num. Zero and exact powers of a thousand up to 10^15 take fixed
	/// paths, other values below 10^15 are split into three-digit groups, and anything larger
	/// queues the tooLong clip.
	/// </summary>
	public void readNumber(long num){
		// Make enough length.
		numToRead = new AudioClip[1];

		if (playNewVoiceNumber) {


			// The minus clip is queued right away, ahead of the digits that are queued at the end.
			if (num < 0) {
				addToQueue (minus);
				num = num * -1;
			}

			// Only the whole-number case speaks zero; readThreeDigitsNew returns no clips for 0.
			if (num == 0) {
				numToRead [0] = singleDigits [0];
			} else if (num < 1000) {
				numToRead = readThreeDigitsNew (num);
			} else if (num == 1000) {
				numToRead = new AudioClip[2];
				numToRead [0] = singleDigits [1];
				numToRead[1] = non_Digits [1];
			} else if (num == 1000000) {
				numToRead = new AudioClip[2];
				numToRead [0] = singleDigits [1];
				numToRead[1] = non_Digits [2];
			} else if (num == 1000000000) {
				numToRead = new AudioClip[2];
				numToRead [0] = singleDigits [1];
				numToRead[1] = non_Digits [3];
			} else if (num == 1000000000000) {
				numToRead = new AudioClip[2];
				numToRead [0] = singleDigits [1];
				numToRead[1] = non_Digits [4];
			} else if (num == 1000000000000000) {
				numToRead = new AudioClip[2];
				numToRead [0] = singleDigits [1];
				numToRead[1] = non_Digits [5];
			} else if (num < 1000000000000000) {
				// The decimal string is cut into groups from the left so that the last three
				// digits always land in lessThanThousand. For 12,345,678 (8 digits) the groups are
				// million = 12, thousand = 345 and lessThanThousand = 678.
				string numString = string.Empty + num;
				int a = numString.Length;

				int quadrillion = 0;
				int trillion = 0;
				int billion = 0;
				int million = 0;
				int thousand = 0;
				int lessThanThousand = 0;

				// The first group takes 1, 2 or 3 digits, depending on the length, and each later
				// group takes exactly three.
				switch(a) {
				case 4:
					thousand = int.Parse (numString.Substring (0, 1));
					lessThanThousand = int.Parse (numString.Substring (1, 3));
					break;
				case 5:
					thousand = int.Parse (numString.Substring (0, 2));
					lessThanThousand = int.Parse (numString.Substring (2, 3));
					break;
				case 6:
					thousand = int.Parse (numString.Substring (0, 3));
					lessThanThousand = int.Parse (numString.Substring (3, 3));
					break;
				case 7:
					million = int.Parse (numString.Substring (0, 1));
					thousand = int.Parse (numString.Substring (1, 3));
					lessThanThousand = int.Parse (numString.Substring (4, 3));
					break;
				case 8:
					million = int.Parse (numString.Substring (0, 2));
					thousand = int.Parse (numString.Substring (2, 3));
					lessThanThousand = int.Parse (numString.Substring (5, 3));
					break;
				case 9:
					million = int.Parse (numString.Substring (0, 3));
					thousand = int.Parse (numString.Substring (3, 3));
					lessThanThousand = int.Parse (numString.Substring (6, 3));
					break;
				case 10:
					billion = int.Parse (numString.Substring (0, 1));
					million = int.Parse (numString.Substring (1, 3));
					thousand = int.Parse (numString.Substring (4, 3));
					lessThanThousand = int.Parse (numString.Substring (7, 3));
					break;
				case 11:
					billion = int.Parse (numString.Substring (0, 2));
					million = int.Parse (numString.Substring (2, 3));
					thousand = int.Parse (numString.Substring (5, 3));
					lessThanThousand = int.Parse (numString.Substring (8, 3));
					break;
				case 12:
					billion = int.Parse (numString.Substring (0, 3));
					million = int.Parse (numString.Substring (3, 3));
					thousand = int.Parse (numString.Substring (6, 3));
					lessThanThousand = int.Parse (numString.Substring (9, 3));
					break;
				case 13:
					trillion = int.Parse (numString.Substring (0, 1));
					billion = int.Parse (numString.Substring (1, 3));
					million = int.Parse (numString.Substring (4, 3));
					thousand = int.Parse (numString.Substring (7, 3));
					lessThanThousand = int.Parse (numString.Substring (10, 3));
					break;
				case 14:
					trillion = int.Parse (numString.Substring (0, 2));
					billion = int.Parse (numString.Substring (2, 3));
					million = int.Parse (numString.Substring (5, 3));
					thousand = int.Parse (numString.Substring (8, 3));
					lessThanThousand = int.Parse (numString.Substring (11, 3));
					break;
				case 15:
					trillion = int.Parse (numString.Substring (0, 3));
					billion = int.Parse (numString.Substring (3, 3));
					million = int.Parse (numString.Substring (6, 3));
					thousand = int.Parse (numString.Substring (9, 3));
					lessThanThousand = int.Parse (numString.Substring (12, 3));
					break;
				}

				// Each call also overwrites the shared numToRead field, so the results must be
				// held in these locals; a group of 0 yields an empty array.
				AudioClip[] lessThanThousandArray = readThreeDigitsNew(lessThanThousand);
				AudioClip[] thousandArray = readThreeDigitsNew(thousand);
				AudioClip[] millionArray = readThreeDigitsNew(million);
				AudioClip[] billionArray = readThreeDigitsNew(billion);
				AudioClip[] trillionArray = readThreeDigitsNew(trillion);

				// Adds one scale word for each non-empty group above the lowest. Example:
				// 2,005,030 gives [two], [five] and [thirty], so 3 + 2 = 5 slots: two, million,
				// five, thousand, thirty.
				int numOfClip = lessThanThousandArray.Length + thousandArray.Length + millionArray.Length + billionArray.Length + trillionArray.Length;

				// The scale count must use the same test as the nested branches below, or the
				// array would be sized wrongly for the clips written.
				if(trillionArray.Length > 0) {
					numOfClip += 1;
				}
				if(billionArray.Length > 0) {
					numOfClip += 1;
				}
				if(millionArray.Length > 0) {
					numOfClip += 1;
				}
				if(thousandArray.Length > 0) {
					numOfClip += 1;
				}
					
				// The final array replaces the scratch left by the last helper call.
				numToRead = new AudioClip[numOfClip];

				// Clips are written from the highest group down. At each level the branch depends
				// on whether that group is empty, which decides whether a scale word is written
				// and where the next group starts; a zero group such as the thousands in 5,000,012
				// is skipped entirely.
				for(int i = 0; i < trillionArray.Length; i++){
					numToRead[i] = trillionArray[i];
				}

				// The fixed offsets 1 to 4 in this branch count the scale words already written
				// before the current position.
				if (trillionArray.Length > 0) {
					numToRead [trillionArray.Length] = non_Digits [4];
					for (int i = 0; i < billionArray.Length; i++){
						numToRead[i + 1 + trillionArray.Length] = billionArray[i];
					}

					if (billionArray.Length > 0) {
						numToRead [(1 + trillionArray.Length + billionArray.Length)] = non_Digits [3];
						for(int i = 0; i < millionArray.Length; i++){
							numToRead[i + 2 + trillionArray.Length + billionArray.Length] = millionArray[i];
						}

						if (millionArray.Length > 0) {
							numToRead [(millionArray.Length + billionArray.Length + trillionArray.Length + 2)] = non_Digits [2];
							for(int i = 0; i < thousandArray.Length; i++){
								numToRead[millionArray.Length + billionArray.Length + trillionArray.Length + 3 + i] = thousandArray[i];
							}

							if (thousandArray.Length > 0) {
								numToRead [(thousandArray.Length + millionArray.Length + billionArray.Length + trillionArray.Length + 3)] = non_Digits [1];
								for(int i = 0; i < lessThanThousandArray.Length; i++){
									numToRead[thousandArray.Length + millionArray.Length + billionArray.Length + trillionArray.Length + 4 + i] = lessThanThousandArray[i];
								}
							} else {
								for(int i = 0; i < lessThanThousandArray.Length; i++){
									numToRead[millionArray.Length + billionArray.Length + trillionArray.Length + 3 + i] = lessThanThousandArray[i];
								}
							}
						} else {
							for(int i = 0; i < thousandArray.Length; i++){
								numToRead[billionArray.Length + trillionArray.Length + 2 + i] = thousandArray[i];
							}
							if (thousandArray.Length > 0) {
								numToRead [(billionArray.Length + trillionArray.Length + thousandArray.Length + 2)] = non_Digits [1];
								for(int i = 0; i < lessThanThousandArray.Length; i++){
									numToRead[thousandArray.Length + billionArray.Length + trillionArray.Length + 3 + i] = lessThanThousandArray[i];
								}
							} else {
								for(int i = 0; i < lessThanThousandArray.Length; i++){
									numToRead[billionArray.Length + trillionArray.Length + 2 + i] = lessThanThousandArray[i];
								}
							}
						}
					} else {
						for(int i = 0; i < millionArray.Length; i++){
							numToRead[i + 1 + trillionArray.Length] = millionArray[i];
						}
						if (millionArray.Length > 0) {
							numToRead [(millionArray.Length + trillionArray.Length + 1)] = non_Digits [2];
							for(int i = 0; i < thousandArray.Length; i++){
								numToRead[millionArray.Length + trillionArray.Length + 2 + i] = thousandArray[i];
							}
							if (thousandArray.Length > 0) {
								numToRead [(thousandArray.Length + millionArray.Length + trillionArray.Length + 2)] = non_Digits [1];
								for(int i = 0; i < lessThanThousandArray.Length; i++){
									numToRead[thousandArray.Length + millionArray.Length + trillionArray.Length + 3 + i] = lessThanThousandArray[i];
								}
							} else {
								for(int i = 0; i < lessThanThousandArray.Length; i++){
									numToRead[millionArray.Length + trillionArray.Length + 2 + i] = lessThanThousandArray[i];
								}
							}
						} else {
							for(int i = 0; i < thousandArray.Length; i++){
								numToRead[trillionArray.Length + 1 + i] = thousandArray[i];
							}
							if (thousandArray.Length > 0) {
								numToRead [(thousandArray.Length + trillionArray.Length + 1)] = non_Digits [1];
								for(int i = 0; i < lessThanThousandArray.Length; i++){
									numToRead[thousandArray.Length + trillionArray.Length + 2 + i] = lessThanThousandArray[i];
								}
							} else {
								for(int i = 0; i < lessThanThousandArray.Length; i++){
									numToRead[trillionArray.Length + 1 + i] = lessThanThousandArray[i];
								}
							}
						}
					}
				} else {
					// With no trillions, the same pattern runs with one fewer scale word in every
					// offset.
					for(int i = 0; i < billionArray.Length; i++){
						numToRead[i] = billionArray[i];
					}
					if (billionArray.Length > 0) {
						numToRead [billionArray.Length] = non_Digits [3];
						for(int i = 0; i < millionArray.Length; i++){
							numToRead[i + 1 + billionArray.Length] = millionArray[i];
						}
						if (millionArray.Length > 0) {
							numToRead [(millionArray.Length + billionArray.Length + 1)] = non_Digits [2];
							for(int i = 0; i < thousandArray.Length; i++){
								numToRead[millionArray.Length + billionArray.Length + 2 + i] = thousandArray[i];
							}
							if (thousandArray.Length > 0) {
								numToRead [(thousandArray.Length + millionArray.Length + billionArray.Length + 2)] = non_Digits [1];
								for(int i = 0; i < lessThanThousandArray.Length; i++){
									numToRead[thousandArray.Length + millionArray.Length + billionArray.Length + 3 + i] = lessThanThousandArray[i];
								}
							} else {
								for(int i = 0; i < lessThanThousandArray.Length; i++){
									numToRead[millionArray.Length + billionArray.Length + 2 + i] = lessThanThousandArray[i];
								}
							}
						} else {
							for(int i = 0; i < thousandArray.Length; i++){
								numToRead[billionArray.Length + 1 + i] = thousandArray[i];
							}
							if (thousandArray.Length > 0) {
								numToRead [(billionArray.Length + thousandArray.Length + 1)] = non_Digits [1];
								for(int i = 0; i < lessThanThousandArray.Length; i++){
									numToRead[thousandArray.Length + billionArray.Length + 2 + i] = lessThanThousandArray[i];
								}
							} else {
								for(int i = 0; i < lessThanThousandArray.Length; i++){
									numToRead[billionArray.Length + 1 + i] = lessThanThousandArray[i];
								}
							}
						}
					} else {
						for(int i = 0; i < millionArray.Length; i++){
							numToRead[i] = millionArray[i];
						}
						if (millionArray.Length > 0) {
							numToRead [millionArray.Length] = non_Digits [2];
							for(int i = 0; i < thousandArray.Length; i++){
								numToRead[i + 1 + millionArray.Length] = thousandArray[i];
							}
							if (thousandArray.Length > 0) {
								numToRead [(thousandArray.Length + millionArray.Length + 1)] = non_Digits [1];
								for(int i = 0; i < lessThanThousandArray.Length; i++){
									numToRead[thousandArray.Length + millionArray.Length + 2 + i] = lessThanThousandArray[i];
								}
							} else {
								for(int i = 0; i < lessThanThousandArray.Length; i++){
									numToRead[millionArray.Length + 1 + i] = lessThanThousandArray[i];
								}
							}
						} else {
							for(int i = 0; i < thousandArray.Length; i++){
								numToRead[i] = thousandArray[i];
							}
							if (thousandArray.Length > 0) {
								numToRead [thousandArray.Length] = non_Digits [1];
								for(int i = 0; i < lessThanThousandArray.Length; i++){
									numToRead[thousandArray.Length + 1 + i] = lessThanThousandArray[i];
								}
							} else {
								for(int i = 0; i < lessThanThousandArray.Length; i++){
									// Only the lowest group remains, for example 1,000 reaches
									// this point only via the exact-power case, but 7,000 gives
									// [seven] and thousand and does not come here.
									numToRead[0  + i] = lessThanThousandArray[i];
								}
							}
						}
					}
				}
			} else {
				// Covers values of 10^15 and more other than exactly 10^15; the slot was created
				// empty at the start of the method.
				numToRead [0] = tooLong;
			}
		}
			
		// Queue the array.
		for(int j = 0; j < numToRead.Length; j ++){
			// Each clip is queued in order; a null entry is still queued and later logged by Read.
			addToQueue (numToRead [j]);
		}
	}

	/// <summary>
	/// Formats num with two decimals and reads the whole part, the point word, then the two decimal
	/// digits as a number. For 3.05 the queue says three, point, zero, five; for 3.50 it says
	/// three, point, fifty.
	/// </summary>
	public void readFloat(float num) {
		// A whole part outside the int range makes int.Parse below throw.
		string numString = num.ToString ("F2");
		// Left side.
		int newNum = int.Parse(numString.Substring (0, numString.Length - 3));
		// For values between -1 and 0 the whole part parses as 0, so readNumber cannot add the
		// sign; for -0.25 this queues minus, zero, point, twenty-five.
		if (numString [0] == '-' && newNum == 0) {
			addToQueue (minus);
		}
		readNumber (newNum);
		addToQueue (point);
		// The last two characters are always the decimals because F2 fixes two places after the
		// separator.
		int newNum2 = int.Parse(numString.Substring (numString.Length - 2, 2));
		// A leading zero in the decimals is spoken separately; 0 itself is read once by the next
		// call as zero.
		if (newNum2 > 0 && newNum2 < 10) {
			readNumber (0);
		}
		readNumber (newNum2);
	}
		
		
	/// <summary>
	/// Returns the clips for 0 to 999 without the end variants; 0 returns an empty array, so
	/// callers can test Length to know if a group is spoken.
	/// </summary>
	private AudioClip[] readThreeDigitsNew(long num){
		string numString = string.Empty + num;
		// Also reassigns the shared field that readNumber uses, which is why readNumber copies the
		// results into locals.
		numToRead = new AudioClip[1];
		if (num == 0) {
			numToRead = new AudioClip[0];
		} else if (num <= 9) {
			numToRead [0] = singleDigits [num];
		} else if (num == 10) {
			numToRead [0] = tennerDigits [0];
		} else if (num < 20) {
			// 11 to 19 each have their own clip; 15 reads index 4.
			numToRead [0] = s_TennerDigits[num - 11];
		} else if (num < 100) {
			// Digits are taken from the decimal string, so 58 gives tensDigit 5 and singleDigit 8,
			// read as tennerDigits[4] then singleDigits[8].
			int tensDigit = int.Parse(numString.Substring (0, 1));
			int singleDigit = int.Parse(numString.Substring (1, 1));
			if (singleDigit == 0) {
				numToRead[0] = tennerDigits[tensDigit - 1];
			} else {
				numToRead = new AudioClip[2];
				numToRead[0] = tennerDigits[tensDigit - 1];
				numToRead[1] = singleDigits[singleDigit];
			}

		} else if (num == 100) {
			numToRead = new AudioClip[2];
			numToRead[0] = singleDigits[1];
			numToRead[1] = non_Digits[0];

		} else if (num < 1000) {
			// For 215 the digits are 2, 1, 5 and the result is singleDigits[2], the hundred word,
			// then s_TennerDigits[4].
			int hundred = int.Parse(numString.Substring (0, 1));
			int tenner = int.Parse(numString.Substring (1, 1));
			int single = int.Parse(numString.Substring (2, 1));

			if (tenner == 0) {
				if (single == 0) {
					numToRead = new AudioClip[2];
					numToRead[0] = singleDigits[hundred];
					numToRead[1] = non_Digits[0];
				} else {
					numToRead = new AudioClip[3];
					numToRead[0] = singleDigits[hundred];
					numToRead[1] = non_Digits[0];
					numToRead[2] = singleDigits[single];
				}
			} else if (tenner == 1) {
				// A tens digit of 1 becomes a single clip: ten, or eleven to nineteen through
				// single - 1.
				if (single == 0) {
					numToRead = new AudioClip[3];
					numToRead[0] = singleDigits[hundred];
					numToRead[1] = non_Digits[0];
					numToRead[2] = tennerDigits[0];
				} else {
					numToRead = new AudioClip[3];
					numToRead[0] = singleDigits[hundred];
					numToRead[1] = non_Digits[0];
					numToRead[2] = s_TennerDigits[single - 1];
				}
			} else {
				if (single == 0) {
					numToRead = new AudioClip[3];
					numToRead[0] = singleDigits[hundred];
					numToRead[1] = non_Digits[0];
					numToRead[2] = tennerDigits[tenner - 1];
				} else {
					numToRead = new AudioClip[4];
					numToRead[0] = singleDigits[hundred];
					numToRead[1] = non_Digits[0];
					numToRead[2] = tennerDigits[tenner - 1];
					numToRead[3] = singleDigits[single];
				}
			}
		}

		return numToRead;
	}

	// Read three digits
	private AudioClip[] readThreeDigits(long num, bool xAtEnd){
		// Same split as readThreeDigitsNew but with the variants ending in x. Apart from the exact
		// value 100 read without xAtEnd, the leading clips of a result with more than one clip
		// come from the _X arrays, and xAtEnd decides only which array supplies the last clip. It
		// also reassigns the shared numToRead field.
		string numString = string.Empty + num;
		numToRead = new AudioClip[1];
		if (num == 0) {
			numToRead = new AudioClip[0];
		} else if (num <= 9) {
			if (xAtEnd) {
				numToRead [0] = singleDigits_X [num];
			} else {
				numToRead [0] = singleDigits [num];
			}
		} else if (num == 10) {
			if (xAtEnd) {
				numToRead [0] = tennerDigits_X [0];
			} else {
				numToRead [0] = tennerDigits [0];
			}
		} else if (num < 20) {
			if (xAtEnd) {
				numToRead [0] = s_TennerDigits_X[num - 11];
			} else {
				numToRead [0] = s_TennerDigits[num - 11];
			}
		} else if (num < 100) {
			int tensDigit = int.Parse(numString.Substring (0, 1));
			int singleDigit = int.Parse(numString.Substring (1, 1));
			if (singleDigit == 0) {
				if (xAtEnd) {
					numToRead[0] = tennerDigits_X[tensDigit - 1];
				} else {
					numToRead[0] = tennerDigits[tensDigit - 1];
				}
			} else {
				numToRead = new AudioClip[2];
				// The tens clip is not last here, so it takes the _X variant whatever xAtEnd is.
				numToRead[0] = tennerDigits_X[tensDigit - 1];
				if (xAtEnd) {
					numToRead[1] = singleDigits_X[singleDigit];
				} else {
					numToRead[1] = singleDigits[singleDigit];
				}
			}

		} else if (num == 100) {
			// With xAtEnd, 100 is one clip from non_Digits_X, while without it, it is one plus the
			// hundred word.
			if (xAtEnd) {
				numToRead [0] = non_Digits_X [0];
			} else {
				numToRead = new AudioClip[2];
				numToRead [0] = singleDigits [1];
				numToRead [1] = non_Digits [0];
			}
		} else if (num < 1000) {
			int hundred = int.Parse(numString.Substring (0, 1));
			int tenner = int.Parse(numString.Substring (1, 1));
			int single = int.Parse(numString.Substring (2, 1));

			if (tenner == 0) {
				if (single == 0) {
					numToRead = new AudioClip[2];
					// For 300 the hundreds digit clip comes from the _X array and only the hundred
					// word depends on xAtEnd.
					numToRead[0] = singleDigits_X[hundred];
					if (xAtEnd) {
						numToRead [1] = non_Digits_X [0];
					} else {
						numToRead[1] = non_Digits [0];
					}
				} else {
					numToRead = new AudioClip[3];
					numToRead[0] = singleDigits_X[hundred];
					numToRead[1] = non_Digits_X[0];
					if (xAtEnd) {
						numToRead [2] = singleDigits_X [single];
					} else {
						numToRead[2] = singleDigits[single];
					}
				}
			} else if (tenner == 1) {
				if (single == 0) {
					numToRead = new AudioClip[3];
					numToRead[0] = singleDigits_X[hundred];
					numToRead[1] = non_Digits_X[0];
					if (xAtEnd) {
						numToRead [2] = tennerDigits_X [0];
					} else {
						numToRead[2] = tennerDigits[0];
					}
				} else {
					numToRead = new AudioClip[3];
					numToRead[0] = singleDigits_X[hundred];
					numToRead[1] = non_Digits_X [0];
					if (xAtEnd) {
						numToRead [2] = s_TennerDigits_X [single - 1];
					} else {
						numToRead[2] = s_TennerDigits[single - 1];
					}
				}
			} else {
				if (single == 0) {
					numToRead = new AudioClip[3];
					numToRead[0] = singleDigits_X[hundred];
					numToRead[1] = non_Digits_X [0];
					if (xAtEnd) {
						numToRead [2] = tennerDigits_X [tenner - 1];
					} else {
						numToRead[2] = tennerDigits[tenner - 1];
					}
				} else {
					numToRead = new AudioClip[4];
					numToRead[0] = singleDigits_X[hundred];
					numToRead[1] = non_Digits_X [0];
					numToRead[2] = tennerDigits_X [tenner - 1];
					if (xAtEnd) {
						numToRead [3] = singleDigits_X [single];
					} else {
						numToRead[3] = singleDigits[single];
					}
				}
			}
		}
		return numToRead;
	}

	/// <summary>
	/// Only enqueues; nothing plays until startReading runs Read, or until a running Read reaches
	/// this entry.
	/// </summary>
	public void addToQueue(AudioClip newClip){
		readQueue.Enqueue (newClip);
	}

	/// <summary>
	/// The float entry makes Read wait this many seconds before the next entry.
	/// </summary>
	public void addPause(float duration){
		readQueue.Enqueue (duration);
	}

	/// <summary>
	/// Drains readQueue one entry at a time, so entries added while it runs are also played. It is
	/// started and stopped by its string name, which StopCoroutine("Read") requires.
	/// </summary>
	IEnumerator Read(){
		isPlaying = true;
		while(readQueue.Count > 0){
			// Pausing takes effect only between entries; the loop polls once per physics step
			// until resumeReading clears the flag.
			while(isPaused){
				yield return new WaitForFixedUpdate();
			}

			// Only the head is inspected; boxed floats from addPause and pitches are told apart
			// from clips by runtime type.
			if(readQueue.Peek() is bool){
				queueType = QueueType.Bool;
			} else if(readQueue.Peek() is float){
				queueType = QueueType.Float;
			} else if(readQueue.Peek() is AudioClip){
				queueType = QueueType.AudioClip;
			} else {
				queueType = QueueType.Other;
			}


			switch(queueType){
			case QueueType.AudioClip:
				// The as cast gives null for a null entry, which is logged and skipped without
				// waiting.
				voice.clip = readQueue.Dequeue() as AudioClip;
				// This check keeps the WaitForSeconds below from reading the length of a null
				// clip.
				if (voice.clip == null) {
					Debug.Log ("The clip is null");
					break;
				}
				voice.Play ();
				// Waits for the clip length at normal time, not for the source to report that it
				// stopped.
				yield return new WaitForSeconds(voice.clip.length);
				break;
			case QueueType.Bool:
				// A true marker takes the next pitch from pitchQueue; a false marker restores
				// normal pitch.
				bool changePitch = (bool)readQueue.Dequeue ();
				if (changePitch) {
					voice.pitch = (float)pitchQueue.Dequeue ();
				} else {
					voice.pitch = 1.0F;
				}
				break;
			case QueueType.Float:
				// waitStartTime is recorded so getTime can work out how much of this pause is
				// left.
				waitTime = (float)readQueue.Dequeue ();
				waitStartTime = Time.time;
				yield return new WaitForSeconds(waitTime);
				
				break;
			case QueueType.Other:
				// Unknown entries are dropped so the loop cannot stall on them.
				readQueue.Dequeue ();
				break;
			}
		}
		// Reached only when the queue empties; stopReading clears the flag itself because the
		// coroutine is stopped before getting here.
		isPlaying = false;
	}

	/// <summary>
	/// Estimates the seconds left: the rest of the sounding clip, plus every queued clip length and
	/// pause, plus the rest of any active pause. Example: a 1.2 s clip at 0.5 s, then a queued 0.8
	/// s clip and a 0.3 s pause, gives 0.7 + 0.8 + 0.3 = 1.8.
	/// </summary>
	public float getTime(){
		float t = 0;
		if (readQueue.Count == 0 && voice.isPlaying == false) {
			return t;
		}

		// The sounding clip has already been dequeued, so it is counted here and not in the loop.
		if (voice.isPlaying) {
			t += voice.clip.length;
			t -= voice.time;
		}
		// Bool markers add no time.
		foreach (var element  in readQueue) {
			if (element is AudioClip) {
				AudioClip temp = (AudioClip)element;
				t += temp.length;
			} else if (element is float) {
				float waitTime = (float)element;
				t += waitTime;
			}
		}
		// Adds the rest of the current pause: started at 10.0 for 0.5 s and asked at 10.2, this
		// adds 0.3.
		if (queueType == QueueType.Float) {
			t += waitStartTime + waitTime - Time.time;
		}
		return t;
	}

	/// <summary>
	/// Restarting Read drops the current clip or pause, which has already left the queue, and
	/// continues with the next entry. It returns false and leaves any sounding clip alone when
	/// nothing is queued.
	/// </summary>
	public bool skip() {
		if (readQueue.Count > 0) {
			voice.Stop ();
			// The string form is needed to stop a coroutine that was started by name.
			StopCoroutine ("Read");
			StartCoroutine ("Read");
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Mutes the current clip at once; Read holds back further entries until resumeReading.
	/// </summary>
	public void pauseReading(){
		isPaused = true;
		voice.Pause();
	}

	/// <summary>
	/// Continues the paused clip and lets Read move on to the next entries.
	/// </summary>
	public void resumeReading(){
		isPaused = false;
		voice.UnPause();
	}

	/// <summary>
	/// Call after queuing entries; it refuses while a clip is sounding or Read is still draining.
	/// </summary>
	public void startReading(){
		if (!voice.isPlaying && !isPlaying) {
			isFading = false;
			// The volume is reset from settings because a previous fade may have left it at 0.
			voice.volume = SettingsManager.settings.getVolume (SettingsManager.VolumeType.VOICE);
			StartCoroutine ("Read");
		} else {
			Debug.Log ("Already reading.");
		}
	}

	/// <summary>
	/// Drops every queued entry and pitch, so a later run starts with normal pitch and an empty
	/// pitch queue.
	/// </summary>
	public void stopReading(){
		readQueue.Clear ();
		pitchQueue.Clear ();
		voice.pitch = 1.0F;
		isPlaying = false;
		waitTime = 0;
		StopCoroutine ("Read");
		voice.Stop ();
	}

	/// <summary>
	/// Starts a linear fade from the voice volume setting to silence over fadeTime, after which
	/// Update calls stopReading.
	/// </summary>
	public void fadeAndStopReading() {
		isFading = true;
		currentVolume = SettingsManager.settings.getVolume (SettingsManager.VolumeType.VOICE);
		fadeTimer = 0.0F;
	}

	/// <summary>
	/// Drives the fade that fadeAndStopReading starts; it does nothing otherwise.
	/// </summary>
	private void Update(){
		// Fading
		if (isFading) {
			// The ratio is taken before the timer grows, so the first faded frame keeps the full
			// volume, and Mathf.Lerp clamps any ratio above 1 to silence. At 60 fps the ratio
			// first reaches 1 on the 31st frame.
			fadeRatio = fadeTimer / fadeTime;
			fadeTimer += Time.deltaTime;
			float newVolume = Mathf.Lerp (currentVolume, 0, fadeRatio);
			voice.volume = newVolume;
			// Stops only once the volume has reached 0; isFading is cleared so the next frame does
			// nothing.
			if (fadeRatio >= 1.0F) {
				stopReading ();
				isFading = false;
			}
		}
	}


	// Use this for Importing Audio Files to Unity.
	public void ImportAudioFile(){
		// Since XML file name is empty, stop the process and notice it.
		if (XML == string.Empty) {
			// Nothing is loaded, and the clip arrays keep their current contents.
			Debug.Log ("The XML space is empty. Please enter a XML File name on NumberReader");
		} else {
		// When XML file name exists, do this process
		// initialize the Audio arrays
			singleDigits = new AudioClip[10];
			// Reallocating drops all inspector assignments for these arrays; the _X arrays are not
			// touched.
			tennerDigits = new AudioClip[9];
			s_TennerDigits = new AudioClip[9];
			non_Digits = new AudioClip[6];
			
			// define TextAsset variable as TextAsset type and get the XML from Resources folder's Data.
			TextAsset _TextAsset = (TextAsset)Resources.Load ("Data/" + XML);

			// Read the entire XML.
			var reader = XmlReader.Create (new StringReader(_TextAsset.text));

			// Use While to iterate each component of xml file
			while (!reader.EOF) {
				// Each known element's inner text names a clip under Audio/Numbers/GameName; a
				// name that finds no resource leaves that slot null.
				if (reader.NodeType == XmlNodeType.Element) {
					switch (reader.Name){
					case "Numbers_0":
						// ReadInnerXml reads the text and moves the reader past the element, so
						// these cases need no extra Read call.
						singleDigits[0] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_1":
						singleDigits[1] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_2":
						singleDigits[2] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_3":
						singleDigits[3] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_4":
						singleDigits[4] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_5":
						singleDigits[5] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_6":
						singleDigits[6] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_7":
						singleDigits[7] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_8":
						singleDigits[8] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_9":
						singleDigits[9] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_10":
						tennerDigits[0] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_20":
						tennerDigits[1] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_30":
						tennerDigits[2] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_40":
						tennerDigits[3] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_50":
						tennerDigits[4] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_60":
						tennerDigits[5] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_70":
						tennerDigits[6] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_80":
						tennerDigits[7] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_90":
						tennerDigits[8] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_11":
						s_TennerDigits[0] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_12":
						s_TennerDigits[1] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_13":
						s_TennerDigits[2] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_14":
						s_TennerDigits[3] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_15":
						s_TennerDigits[4] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_16":
						s_TennerDigits[5] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_17":
						s_TennerDigits[6] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_18":
						s_TennerDigits[7] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_19":
						s_TennerDigits[8] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_100":
						// The element names set the non_Digits order: 100, then thousand, then
						// each further power of a thousand.
						non_Digits[0] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_1000":
						non_Digits[1] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_1000000":
						non_Digits[2] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_1000000000":
						non_Digits[3] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_1000000000000":
						non_Digits[4] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Numbers_1000000000000000":
						non_Digits[5] = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Minus":
						minus = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "TooLong":
						tooLong = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					case "Point":
						point = (AudioClip)Resources.Load ("Audio/Numbers/" + GameName + "/" + reader.ReadInnerXml());
						break;
					default:
						// Unknown elements, such as the root, are stepped into with Read so the
						// loop reaches their children.
						reader.Read ();
						break;
					}

				}
				else
					reader.Read ();
			}
			// Runs after the reader has reached the end of the text.
			reader.Close ();
			Debug.Log ("Importing audio files complete");
		}
	}

}
