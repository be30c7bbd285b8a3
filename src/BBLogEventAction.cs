/*
 * Logs a metrics event on touch release, passing param only when it is not null.
 */
using UnityEngine;

public class BBLogEventAction : MonoBehaviour {

	public string eventKey = "button_metric";
	public string param = null;

	void doTouchUp() {
		if(param==null){
			BBMetricsController.logEvent(eventKey);
		}else{
			BBMetricsController.logEvent(eventKey, param);
		}
	}
}
