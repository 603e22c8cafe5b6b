/*
 * Splits the process command line into tokens, keeping text inside double quotes together, and
 * sorts every token after the program path into directories, files and options. All parsing
 * happens once in the constructor, and the properties and Get methods only read what it stored.
 * For directories and files, the first one seen becomes the path and all of them are listed in
 * order. Tokens of the form name or name=value go into one dictionary; the typed getters return
 * the caller's default when a name is absent, has no value or does not parse.
 */
using System;
using System.Collections.Generic;
using IOSystem;

namespace TDDrawUser{
	public class TDCommandLine{
//--------------------------------
//¶ ★DirectoryPath
//--------------------------------
 private string MyDirectoryPath = null;
 /// <summary>
 /// First token classed as a drive or root directory, or null if there is none; later directories
 /// only reach DirectoryList.
 /// </summary>
 public string DirectoryPath{
  get{
   return MyDirectoryPath;
  }
 }
//--------------------------------
//¶ ★DirectoryList
//--------------------------------
 private List<string> MyDirectoryList = new List<string>();
 public List<string> DirectoryList{
  get{
   return MyDirectoryList;
  }
 }
//--------------------------------
//¶ ★FilePath
//--------------------------------
 private string MyFilePath = null;
 public string FilePath{
  get{
   return MyFilePath;
  }
 }
//--------------------------------
//¶ ★FileList
//--------------------------------
 private List<string> MyFileList = new List<string>();
 public List<string> FileList{
  get{
   return MyFileList;
  }
 }
//--------------------------------
//¶ ★ValueDictionary
//--------------------------------
 private Dictionary<string,string> MyValueDictionary = new Dictionary<string,string>();

//－－－－－－－－－－－－－－－－－－－－
//＜TDCommandLine＞
//クラスを初期化します
//－－－－－－－－－－－－－－－－－－－－
 public TDCommandLine(){
//★起動オプション文字列を取得
  String OptionString = Environment.CommandLine;
//★オプションを一つずつ処理
  int LastIndex = OptionString.Length-1;
  // StartIndex is where the current token began and TextLength is how many characters it has so
  // far. Flag asks for the token to be emitted at the end of this step, and QuoteFlag is true
  // between an opening and a closing quote.
  int StartIndex = 0;
  int TextLength = 0;
  bool Flag = false;
  bool QuoteFlag = false;
  for(int I=0;I<=LastIndex;I++){
   char KeyChar = OptionString[I];
   switch(KeyChar){
   // A closing quote after some text ends the token. An opening quote inside a token does not, so
   // x="a b" is read as the single token x=a b.
   case '"':
    if(QuoteFlag == true && TextLength > 0){
     Flag = true;
    }
    QuoteFlag = (QuoteFlag == false);
    break;
   // Outside quotes, a space ends a token that has text and is otherwise skipped, so runs of
   // spaces give no empty tokens.
   case ' ':
    if(QuoteFlag == true){
     if(TextLength == 0){
      StartIndex = I;
     }
     TextLength++;
    } else if(TextLength > 0){
     Flag = true;
    }
    break;
   default:
    if(TextLength == 0){
     StartIndex = I;
    }
    TextLength++;
    break;
   }
//★末尾・区切りの処理
   if(I == LastIndex && TextLength > 0){
    // The last character flushes any open token, so text after an unclosed quote is still emitted.
    Flag = true;
   }
   if(Flag == true){
    // Tokens starting at index 0 or 1 are dropped; that is the program path, either bare at 0 or
    // quoted with its text from 1. For app.exe "C:\a b" x=5, app.exe is skipped, the quoted token
    // spans 9 to 15 and becomes C:\a b, and x=5 is flushed at the last index.
    if(StartIndex > 1){
     string CurrentString = OptionString.Substring(StartIndex,I-StartIndex+1).Replace("\"","").Trim();
     if(CurrentString != String.Empty){
      IOSystemType CurrentType = IODirectory.GetSystemType(CurrentString);
      if(CurrentType == IOSystemType.DriveDirectory){
//★ディレクトリ（ドライブ）
       if(MyDirectoryPath == null){
        MyDirectoryPath = CurrentString;
       }
       MyDirectoryList.Add(CurrentString);
      } else if(CurrentType == IOSystemType.RootDirectory){
//★ディレクトリ（ルート）
       if(MyDirectoryPath == null){
        MyDirectoryPath = CurrentString;
       }
       MyDirectoryList.Add(CurrentString);
      } else if(CurrentType == IOSystemType.File){
//★ファイル
       if(MyFilePath == null){
        MyFilePath = CurrentString;
       }
       MyFileList.Add(CurrentString);
      } else{
//★オプション
       string[] ItemArray = CurrentString.Split(new char[]{'='},StringSplitOptions.RemoveEmptyEntries);
       // Split drops empty pieces, so =x gives the bare name x and a= gives the bare name a, while
       // a=b=c has three pieces and is ignored.
       if(ItemArray != null){
        switch(ItemArray.Length){
        case 1:
         {
          string Name = ItemArray[0].Trim();
          if(Name != String.Empty){
           // A bare name stores null, so ContainsValue finds it but every typed getter returns its
           // default. A repeated name overwrites the earlier entry.
           MyValueDictionary[Name] = null;
          }
         }
         break;
        case 2:
         {
          string Name = ItemArray[0].Trim();
          string Value = ItemArray[1].Trim();
          if(Name != String.Empty && Value != String.Empty){
           MyValueDictionary[Name] = Value;
          }
         }
         break;
        }
       }
      }
     }
    }
//★オプションの初期化
    TextLength = 0;
    Flag = false;
   }
  }
 }

//－－－－－－－－－－－－－－－－－－－－
//＜ContainsValue＞
//指定したオプションが存在しているかどうか調べます
//Name 指定するオプション
//戻り値 存在しているかどうか
//－－－－－－－－－－－－－－－－－－－－
 public bool ContainsValue(string Name){
//★ヌルか空白ならば false を返す
  if(Name == null || Name == String.Empty){
   return false;
  }
  // Bare names count as present. The dictionary uses the default string comparer, so names are
  // case-sensitive.
  return MyValueDictionary.ContainsKey(Name);
 }

//－－－－－－－－－－－－－－－－－－－－
//＜GetValueBoolean＞
//指定したオプションをブール値に変換して返します
//Name 指定するオプション
//Default 既定値
//戻り値 結果
//－－－－－－－－－－－－－－－－－－－－
 public bool GetValueBoolean(string Name,bool Default){
//★ヌルか空白ならば Default を返す
  if(Name == null || Name == String.Empty){
   return Default;
  }
//★値を取り出す
  string Value;
  if(MyValueDictionary.TryGetValue(Name,out Value) == false){
   return Default;
  }
  if(Value == null){
   return Default;
  }
  bool Result;
  // Boolean.TryParse accepts only true or false, in any letter case, so values such as 1 or yes
  // give Default.
  if(Boolean.TryParse(Value,out Result) == false){
   return Default;
  }
  return Result;
 }

//－－－－－－－－－－－－－－－－－－－－
//＜GetValueInt32＞
//指定したオプションを整数に変換して返します
//Name 指定するオプション
//Min 最小値
//Max 最大値
//Default 既定値
//戻り値 結果
//－－－－－－－－－－－－－－－－－－－－
 public int GetValueInt32(string Name,int Min,int Max,int Default){
//★ヌルか空白ならば Default を返す
  if(Name == null || Name == String.Empty){
   return Default;
  }
//★値を取り出す
  string Value;
  if(MyValueDictionary.TryGetValue(Name,out Value) == false){
   return Default;
  }
  if(Value == null){
   return Default;
  }
//★文字列の取り出し
  int Result;
  // A parse failure returns Default unclamped, but a parsed value is clamped: with Min 1 and Max
  // 10, 25 becomes 10 and -3 becomes 1. Max is applied last, so if Min exceeds Max the result is
  // Max.
  if(Int32.TryParse(Value,out Result) == false){
   return Default;
  }
//★最小値と最大値
  if(Result < Min){
   Result = Min;
  }
  if(Result > Max){
   Result = Max;
  }
  return Result;
 }

//－－－－－－－－－－－－－－－－－－－－
//＜GetValueString＞
//指定したオプションを文字列で返します
//Name 指定するオプション
//Default 既定値
//戻り値 結果
//－－－－－－－－－－－－－－－－－－－－
 public string GetValueString(string Name,string Default){
//★ヌルか空白ならば Default を返す
  if(Name == null || Name == String.Empty){
   return Default;
  }
//★値を取り出す
  string Value;
  if(MyValueDictionary.TryGetValue(Name,out Value) == true){
   // A bare option and a missing one both return Default, so null comes back only if Default is
   // null.
   if(Value == null){
    return Default;
   }
   return Value;
  }
  return Default;
 }

//－－－－－－－－－－－－－－－－－－－－
//＜GetDirectoryPath＞
//起動オプションの先頭のディレクトリを返します
//Default 既定値
//戻り値 文字列
//－－－－－－－－－－－－－－－－－－－－
 public string GetDirectoryPath(string Default){
  if(MyDirectoryPath == null){
   return Default;
  } else{
   return MyDirectoryPath;
  }
 }

//－－－－－－－－－－－－－－－－－－－－
//＜GetFilePath＞
//起動オプションの先頭のファイルを返します
//Default 既定値
//戻り値 文字列
//－－－－－－－－－－－－－－－－－－－－
 public string GetFilePath(string Default){
  if(MyFilePath == null){
   return Default;
  } else{
   return MyFilePath;
  }
 }
	}
}
