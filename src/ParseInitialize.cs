/*
 * On Awake, creates a separate object that carries the same inspector-set application ID and key,
 * then initializes the Parse client with those values.
 */
using Parse;
using UnityEngine;

public class ParseInitialize : MonoBehaviour {
  public string parseApplicationId;
  public string parseDotnetKey;

  void Awake() {
    InitParse();
  }

  private void InitParse() {
    var parseObject = new GameObject("ParseInitializeBehaviour")
                          .AddComponent<ParseInitializeBehaviour>();
    parseObject.applicationID = parseApplicationId;
    parseObject.dotnetKey = parseDotnetKey;

    ParseClient.Initialize(parseApplicationId, parseDotnetKey);
  }
}
