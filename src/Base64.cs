/*
 * Converts strings to and from Base64 text, using keyStr as the table: indices 0 to 63 are the
 * digits and index 64 is '='. Encode turns every 3 characters into 4 symbols, and decode turns
 * every 4 symbols back into up to 3 characters. Both functions start from a null output, so empty
 * input returns null.
 */
using System;

[System.Serializable]
public class Base64 {
[System.NonSerialized]
public static string keyStr = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/=";

public static string encode(string input) {
   string output = null;
   int chr1, chr2, chr3;
   int enc1, enc2, enc3, enc4;
   int i = 0;

   // Input is padded with the character '0' until its length is a multiple of 3. So "Ma" is
   // encoded as "Ma0", and encode never writes '='.
   while(input.Length%3 != 0)
	input += "0";

   while (i < input.Length) {
      chr1 = Convert.ToInt32(input[i++]);
      chr2 = Convert.ToInt32(input[i++]);
      chr3 = Convert.ToInt32(input[i++]);

      // Worked example for "Man": the codes 77, 97 and 110 split into 19, 22, 5 and 46, which
      // gives "TWFu".
      enc1 = chr1 >> 2;
      enc2 = ((chr1 & 3) << 4) | (chr2 >> 4);
      enc3 = ((chr2 & 15) << 2) | (chr3 >> 6);
      enc4 = chr3 & 63;
      output = output + "" + keyStr[enc1] + "" + keyStr[enc2] + "" + keyStr[enc3] + "" + keyStr[enc4];
   }

   return output;
}

public static string decode(string input) {
   string output = null;
   int chr1, chr2, chr3;
   int enc1, enc2, enc3, enc4;
   int i = 0;

   // Decode pads with '0' symbols to a multiple of 4. A '=' (index 64) in the third or fourth slot
   // drops chr2 or chr3 from that group.
   while(input.Length%4 != 0)
	input += "0";

   while (i < input.Length) {
      enc1 = keyStr.IndexOf(input[i++]);
      enc2 = keyStr.IndexOf(input[i++]);
      enc3 = keyStr.IndexOf(input[i++]);
      enc4 = keyStr.IndexOf(input[i++]);

      chr1 = (enc1 << 2) | (enc2 >> 4);
      chr2 = ((enc2 & 15) << 4) | (enc3 >> 2);
      chr3 = ((enc3 & 3) << 6) | enc4;

      output = output + Convert.ToChar(chr1);

      if (enc3 != 64)
         output += Convert.ToChar(chr2);
      if (enc4 != 64)
         output += Convert.ToChar(chr3);
   }

   return output;
}

}
