/*
 * Downloads a tab-separated sheet by URL in a coroutine and returns one cell through a callback.
 * The last downloaded text is cached, so repeated reads of the same URL skip the network until
 * ClearCache resets it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GoSheets : MonoBehaviour {

	private string cachedURL;
	private string cachedSheet;

	public void GetCell(string url, int column, int row, Action<string, int, int, string> method){
		StartCoroutine(GetSheet(url, column, row, method));
	}

	public void ClearCache(){
		cachedURL = string.Empty;
		cachedSheet = string.Empty;
	}

	/// <summary>
	/// Column and row are 1-based: for the text "a\tb\nc\td", row 2, column 1 yields "c". A
	/// position past the sheet's rows or columns, or an empty download, yields an empty string.
	/// </summary>
	public IEnumerator GetSheet(string url, int column, int row, Action<string, int, int, string> method){

		if(cachedURL != url){
			WWW www = new WWW(url);
			yield return www;
			cachedURL = url;
			cachedSheet = www.text;
		}

		if(cachedSheet != string.Empty){
			string[] csvRows = cachedSheet.Split(new char[] {'\n'});
			List<string[]> csvList = new List<string[]>();

			foreach (string csvRow in csvRows){
				string[] values = csvRow.Split(new char[] { '\t' });
				csvList.Add(values);
			}

			if(csvList.Count > 0){
				if(csvList.Count >= row && csvList[row - 1].Length >= column ){
					method(url, column, row, csvList[row - 1][column - 1]);
				}
				else{
					method(url, column, row, string.Empty );
				}
			}
			else{
				method(url, column, row, string.Empty );
			}
		}
		else{
			method(url, column, row, string.Empty );
		}

		yield return null;
	}

}
