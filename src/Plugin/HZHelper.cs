/*
 * Converts Chinese text between simplified and traditional forms using a dictionary file whose
 * phrase section and single-character section are split by a dashed line. Single characters are
 * looked up in two char caches. These are filled all at once by loadIntoCache, or one character at
 * a time by a regex search of the single-character text. String conversion maps each character,
 * then applies phrase replacements stored under their char-converted spelling.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

namespace SubTool.Plugin
{
	public sealed class HZHelper
	{
		/// <summary>
		/// 这两个用于缓存词组
		/// </summary>
		private Dictionary<String, String> cht2chs_phrase;
		private Dictionary<String, String> chs2cht_phrase;
		/// <summary>
		/// 这两个用于缓存单字
		/// </summary>
		private Dictionary<Char, Char> chs2cht_cache;
		private Dictionary<Char, Char> cht2chs_cache;
		// 加载缓存标记
		private Boolean cacheLoaded;
		// 词库
		internal string dict = "";

	public HZHelper(string dictFile, Boolean loadCache)
	{
		// 这里需要用GB2312打开，因为字符集含双字节，UTF-8可能会出错
		string all = File.ReadAllText(dictFile, Utils.GetEncoding(dictFile, Encoding.GetEncoding("gb2312")));
		// 0: 词组 - 1: 单字
		string[] data = Regex.Split(all, "\r\n[-]+");
		cht2chs_phrase = new Dictionary<string, string>();
		chs2cht_phrase = new Dictionary<string, string>();
		chs2cht_cache = new Dictionary<char, char>();
		cht2chs_cache = new Dictionary<char, char>();
		// Only a file with exactly one dashed separator is parsed; otherwise every table and dict
		// stay empty, and every conversion returns its input.
		if(data.Length == 2) {
			if(dict.Length==0) {
				dict = data[1]+"\r\n";
			}
			//加载单字进入缓存
			if(loadCache) {
				// When loadCache is false, lookups fall back to a regex over dict per character and
				// cache the result.
				loadIntoCache();
			}
			// 去掉一个汉字和等于号之间可能存在的空格
			Match m;
			string chtWord, mapWord;
			foreach(string key in Regex.Split(data[0], "\r\n")) {
				if(key.Length!=0) {
					// For "ab = cd", group 1 is "ab" and group 2 is " cd".
					m = Regex.Match(key, @"([^ ]+?)[ ]*=([ ]*[^ ]+)");
					if(m.Success) {
						chtWord = m.Result("$1");
						mapWord = m.Result("$2").Trim();
						// 将映射词转成简体，如果与原词不一致，则记录
						all = Cht2Chs(mapWord);
						// Add throws on a repeated key, so two lines converting to the same phrase
						// stop construction.
						if(!all.Equals(chtWord) && mapWord.Length == m.Result("$2").Length) {
							cht2chs_phrase.Add(all, chtWord);
						}
						// 将原词转成繁体，如果与映射词不一致，则记录
						all = Chs2Cht(chtWord);
						if(!all.Equals(mapWord)) {
							chs2cht_phrase.Add(all, mapWord);
						}
					}
				}
			}
		}
	}

	public void loadIntoCache() {
		if(!cacheLoaded) {
			Match m;
			char c;
			foreach(string key in Regex.Split(dict, "\r\n")) {
				if(key.Length!=0) {
					// For "x=yz", x maps to y for traditional, and y and z both map back to x; on
					// repeats the first line wins.
					m = Regex.Match(key, @"([^ ])[ ]*=(.+)");
					if(m.Success) {
						// 加入简体转繁体的缓存
						if(m.Result("$2")[0]!=32 && !chs2cht_cache.ContainsKey(m.Result("$1")[0])) {
							chs2cht_cache.Add(m.Result("$1")[0], m.Result("$2")[0]);
						}
						// 加入繁体转简体的缓存
						String chtChars = m.Result("$2");
						for(int i=0; i<chtChars.Length; i++) {
							c = chtChars[i];
							if(c!=32 && !cht2chs_cache.ContainsKey(c)) {
								cht2chs_cache.Add(c, m.Result("$1")[0]);
							}
						}
					}
				}
			}
			cacheLoaded = true;
		}
	}
		
	private char convert(char c, bool convertToChs)
	{
		Dictionary<char, char> cache;
		if(convertToChs) {
			cache = cht2chs_cache;
		} else {
			cache = chs2cht_cache;
		}
		// Characters up to 255 pass through without touching the cache.
		if(c <= 255) {
			return c;
		}
		if(cache.ContainsKey(c)) {
			return cache[c];
		}
		String regex;
		if(convertToChs) {
			// To simplified, find a line whose right side contains c and take its left character;
			// to traditional, take the first non-space character after "c=".
			regex = @"(.)=.*?{0}(?mi)";
		} else {
			regex = @"{0}=([^ ])(?mi)";
		}
		Match m = Regex.Match(dict, String.Format(regex, c));
		if(m.Success) {
			char result = m.Result("$1")[0];
			// 将转换的结果放入字典做缓存，以后没必要再用正则了
			cache.Add(c, result);
			if(!cache.ContainsKey(result)) {
				// The result also maps to itself, so converting already-converted text skips the
				// regex.
				cache.Add(result, result);
			}
			return result;
		} else {
			// Misses are cached as identity, so the regex runs once per character.
			cache.Add(c, c);
			return c;
		}
	}

	// 简体 → 繁体
	public char Chs2Cht(char c)
	{
		return convert(c, false);
	}
	
	public string Chs2Cht(string str)
	{
		String result = "";
		char chChar;
		foreach(char oneChar in str) {
			chChar = Chs2Cht(oneChar);
			result += chChar;
		}
		// 有XXX→XXX的映射，必须把映射关系放到缓存中，否则下面的替换出来的东西没有办法匹配到dict的缓存中去
		if(result.Length>=2) {
			// Replacements run in dictionary order over the whole string, so text produced by one
			// replacement can be changed by a later one.
			foreach(string key in chs2cht_phrase.Keys) {
				result = result.Replace(key, chs2cht_phrase[key]);
			}
		}
		return result;
	}
	
	// 繁体 → 简体
	public char Cht2Chs(char c)
	{
		return convert(c, true);
	}
	
	public string Cht2Chs(string str)
	{
		String result = "";
		char chChar;
		foreach(char oneChar in str) {
			chChar = Cht2Chs(oneChar);
			result += chChar;
		}
		// 有XXX→XXX的映射，必须把映射关系放到缓存中，否则下面的替换出来的东西没有办法匹配到dict的缓存中去
		if(result.Length>=2) {
			foreach(string key in cht2chs_phrase.Keys) {
				result = result.Replace(key, cht2chs_phrase[key]);
			}
		}
		return result;
	}
}
}
