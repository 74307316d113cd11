; Stand-in for animus's normal AI (ai1)
