using UnityEngine;

public class TestScript : MonoBehaviour
{
    #region Unity Callback Functions
    void Start()
    {
        SimulationTest();
    }
    #endregion

    #region Core Helper Functions
    public void SimulationTest()
    {
        // 가장 높은 등급 (하늘에 수많은 행성이 약간이라도 있는 등급)
        int highestTier = 15;

        // Simulation용 배열 선언
        int[] rndArray = new int[highestTier];

        // N 번 돌렸을 때 결과(N은 trialNum)
        int trialNum = 3000;
        // About trialNum / 30 samples get drawn, roughly 100 for 3000 trials.
        for (int i = 0; i < trialNum; i++)
        {
            // 30분의 1의 확률로 함수 한번 호출
            if (Random.Range(0, 30) == 0)
            {
                // 함수는 1 ~ highestTier 로 리턴되므로
                // 0 ~ highestTier - 1 배열 인덱스로 변환
                rndArray[GetHighSpeedRandTier(highestTier) - 1]++;
            }
        }

        // 결과 스트링 달아주기
        string result = string.Empty;
        for (int i = 0; i < highestTier; i++)
        {
            result += "Planet" + (i + 1) + " : " + rndArray[i] + "\n";
        }

        // 로그 남기기
        Debug.Log(result);
    }
    #endregion

    #region Modulized Functions for Change
    // 가장 높은 등급이 highest 일 때 함수에 highest값을 넣어주면
    // 확률이 적용된 등급(1~highest) 리턴하는 함수
    private int GetHighSpeedRandTier(int highest)
    {
        // 최고치의 합계(1부터 highest까지)
        int sigmaHighest = (1 + highest) * highest / 2;

        // 0 ~ sigmaHighest - 1수를 리턴해주는 런덤 생성
        int rndSigma = Random.Range(0, sigmaHighest);

        // 구간 누적합
        int sigmaSumAccumulation = 0;

        // 로직 완성용 임시값 저장
        int tier = 1;

        // 한번 돌 때마다 구간 크기가 1씩 커지며,
        // 높은 등급일수록 좁은 구간에 대응됨
        // 난수가 구간에 들어가면 해당 등급 리턴
        for (int i = 0; i < highest; i++)
        {
            // Band i has width i+1 and maps to tier highest-i. With highest=3 the total is 6: tier
            // 3 gets 1/6, tier 2 gets 2/6, tier 1 gets 3/6.
            sigmaSumAccumulation += i + 1;

            if (rndSigma < sigmaSumAccumulation)
            {
                tier = highest - i;

                break;
            }
        }

        // The loop always breaks, because rndSigma < sigmaHighest, which equals the final
        // accumulation.
        return tier;
    }
    #endregion
}
