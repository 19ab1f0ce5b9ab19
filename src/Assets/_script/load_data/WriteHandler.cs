using System;
using System.Text;

//the save file dat.dat: the JSON text xor-ed with a key, then Base64
public class WriteHandler
{
	private static readonly byte[] key = Encoding.UTF8.GetBytes("DarkRising");
	
	public string Encrypt(string text){
		return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text)));
	}
	
	public string Decrypt(string text){
		text = text.Trim().TrimStart('\uFEFF');
		if(text.StartsWith("{")){
			return text;//the first start writes plain JSON
		}
		return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(text)));
	}
	
	private byte[] Xor(byte[] bytes){
		for(int i = 0; i < bytes.Length; i++){
			bytes[i] ^= key[i % key.Length];
		}
		return bytes;
	}
}
