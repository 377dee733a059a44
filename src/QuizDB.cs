using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using SimpleJSON;

public class QuizDB : MonoBehaviour
{
    [SerializeField]
    public List<Question> m_questionsList;
    public List<Question> m_questionsList_boss;

    public int MaxQuestions = 0;

    public int ActualQuestion = 0;
    public bool StayInBoss= false;

    public bool PreStayInBoss=false;
    public bool primeraVez =false;
    private List<Question> backup;
    /// <summary>
    /// Copies the inspector list before any downloaded questions are added.
    /// </summary>
    void Awake(){
        backup = m_questionsList.ToList();
    }

    /// <summary>
    /// Removes and returns a random question; once normal questions run out it switches once to the
    /// boss list, and after that returns null.
    /// </summary>
    public Question GetRandomQuestion(bool remove = true){
        
        if (m_questionsList.Count > 0){
            // MaxQuestions is fixed on the first call, after downloading has filled the list.
            if(primeraVez==false){
                MaxQuestions = m_questionsList.Count;
                primeraVez=true;
            }
            int index = Random.Range(0, m_questionsList.Count);
            if(remove){
                
                var question = m_questionsList[index];
                
                m_questionsList.RemoveAt(index);
                ActualQuestion++;
                // Flags when one normal question is left, e.g. with 5 questions after the 4th is
                // taken, so the boss tile can be spawned.
                if(MaxQuestions-ActualQuestion==1){
                    PreStayInBoss=true;
                }
                return question;
            }
            return m_questionsList[index];
        }else{
            // Moves all boss questions into the normal list, then sets StayInBoss so this branch
            // runs only once.
            if(m_questionsList.Count==0 && StayInBoss==false){
                for(int i=0;i<m_questionsList_boss.Count;i++){
                    m_questionsList.Add(m_questionsList_boss[i]);
                }
                   
                int index = Random.Range(0, m_questionsList.Count);
                if(remove){
                //Random.Range(0,questionsList.count): genera numeros aleatorios entre cero y el maximo registrado de questions
                //se indica como parametro cual es la cantidad maxima que puede generar y este retorna el valor en la variable
   
                var question = m_questionsList[index];
                //al removerlo se excluye, se saca, para que no ocurra que se repitan
                m_questionsList.RemoveAt(index);
                StayInBoss=true;

                return question;
            }
            return m_questionsList[index];
            }
        }
        return null;
    }
    void RestoreBackup(){
        m_questionsList= backup.ToList();
    }

}
